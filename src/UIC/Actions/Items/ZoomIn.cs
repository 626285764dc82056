/*
 * Provides the zoom-in action and shared static helpers that read and set the video zoom as a
 * percentage. Execute first offers the step to UI zoom through ActionsManager.TryDoUiZoom. If that
 * is not taken and video actions are possible, it adds ZoomStep to the current zoom, caps the
 * result at ZoomMax, and calls SetZoom. SetZoom rejects values outside ZoomMin..ZoomMax, saves the
 * percentage on the current channel, and applies it to the global video window or, if there is
 * none, to the current graph. GetZoom reads from the same two targets in that order.
 */
using System;
using System.Text;
using CPC.Engines;
using UIC.OSD;
using CPC.Customization;
using static CPC.PlatformDepended;

namespace UIC.Actions.Items
{
	public class ZoomIn : BaseAction
	{
		#region statics

		
		/// <summary>
		/// These percentage values are shared with other actions; SetZoom rejects anything outside
		/// ZoomMin..ZoomMax.
		/// </summary>
		public static int ZoomStep = 2;
		public static int ZoomMax = 250;
		public static int ZoomMin = 70;

		#endregion
		public ZoomIn()
		{
			switch (GlobalCPC.CpcPlatform)
			{
				case ECpcPlatform.Android_NativeGamepad_Over_AndroidTv:
					_BindKey_OS = MyKeycode.GamepadRightTrigger;
					break;
				case ECpcPlatform.Android_Phone:
				case ECpcPlatform.Android_NativeTv_Over_AndroidPhone:
				case ECpcPlatform.Android_Pult_ByMouse:
				default:
					// Ctrl plus wheel-up, combined as flags, is the OS binding on every platform
					// except the gamepad-over-Android-TV one.
					_BindKey_OS = MyKeycode.MouseWheelUp | MyKeycode.CONTROL;
					break;
			}

			_BindKey_User = GlobalCPC.CpcPlatform == ECpcPlatform.IPhone ? MyKeycode.ZoomIn : MyKeycode.Z;
			_RcKey = "Zoom In";
		}



		public override string GetCaption()
		{
			return CPC.Loc.g.GetString("Action_ZoomIn");
		}

		public override EAction GetID()
		{
			return EAction.ZoomIn;
		}

		public override EActionType GetActionType()
		{

			return EActionType.Video;
		}

		public override string GetECommandString()
		{
			return "ZoomIn";
		}

		public override void Execute(ExecuteParam prm)
		{
			if (ActionsManager.TryDoUiZoom(true)) return;

			if (IsPossibleVideoActions())
			{

				var s = GraphStatus.g_CurrentStatus;
				// When an OSD exists, zoom is refused unless the OSD is already in zoom mode or
				// playback or buffering is under way.
				if (ActionsWindow.OSD != null)
					if (!ActionsWindow.OSD.IsZoom() &&
						(s == null || !s.IsPlaybackOrBuffering)
						)
						return;

				// Example: 249 plus step 2 gives 251, which is capped to 250. At 250 the call
				// passes 250 again, and SetZoom leaves the video window unchanged.
				int zoom = GetZoom() + ZoomStep;
				zoom = Math.Min(ZoomMax, zoom);

                SetZoom(zoom);
				if (ActionsWindow.OSD != null)
					ActionsWindow.OSD.OnZoomChanged();
			}
		}




		public static bool SetZoom(int percent)
		{
			if (percent < ZoomMin || percent > ZoomMax)
				return false;
			Log.WriteLine("Zoom " + percent.ToString());
			//record zoom
			BaseTypes.Channel curch = CurrentChannelStore.UI_GetCurrent_Channel();
			if (curch != null)
			{
				BaseTypes.Channel litech = ChList.ChannelList._m.FindChannel(curch.m_ID);
				if (litech != null)
				{
					// With the default limits the value is 70..250 here, so the ushort cast keeps
					// it intact.
					litech.m_Zoom = (ushort)percent;
					ChList.ChannelList._m.TrySaveSingleChannelFromBase(litech, 
						ChList.Storage.ChannelsStorage.EQickSaveFields.Settings,
						true);
				}
			}

			if (Main.g_IVideoWindow != null)
			{
				// An unchanged value skips both the set call and the OSD refresh.
				if (Main.g_IVideoWindow.IVideoWindow_GetZoom() == percent)
				{
					// do nothing
				}
				else
				{
					Main.g_IVideoWindow.IVideoWindow_SetZoom(percent);
					if (ActionsWindow.OSD != null)
						ActionsWindow.OSD.OnZoomChanged();
				}

			}
			else
			{
				var gr = Main.GetCurrentGraph();
				if (gr != null)
				{
					gr.VideoWindow_SetZoom2(percent);
				}
				else
				{
					UIC.PlatformDepended.API.UiSounds.PlayError();
					return false; ;
				}
				
			}

            return true;

		}

		public static int GetZoom()
		{
			if (Main.g_IVideoWindow != null)
			{
				return Main.g_IVideoWindow.IVideoWindow_GetZoom();
			}
			else
			{
				var gr = Main.GetCurrentGraph();
				if (gr != null)
				{
					return gr.VideoWindow_GetZoom();
				}
			}
			// 100 is returned when there is neither a video window nor a graph.
			return 100;
		}

        /// <summary>
        /// Returns true on the native-TV-over-Android-phone platform even when there is no video
        /// window.
        /// </summary>
        public static bool IsPossibleVideoActions()
		{
			return GlobalCPC.CpcPlatform == ECpcPlatform.Android_NativeTv_Over_AndroidPhone || Main.g_IVideoWindow != null;
		}
	}

}
