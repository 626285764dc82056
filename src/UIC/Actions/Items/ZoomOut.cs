/*
 * Zoom-out action: it binds platform keys and, when run, lets a UI zoom take the key first.
 * Otherwise it lowers the video zoom by one step, using the limits and helpers on ZoomIn, which
 * save the value on the current channel and apply it.
 */
using System;
using System.Text;
using CPC.Engines;
using UIC.OSD;
using CPC.Customization;
using static CPC.PlatformDepended;

namespace UIC.Actions.Items
{
	public class ZoomOut : BaseAction
	{
		public ZoomOut()
		{
			// Only the Android gamepad-over-TV platform binds the left trigger; every other
			// platform uses Ctrl with mouse wheel down.
			switch (GlobalCPC.CpcPlatform)
			{
				case ECpcPlatform.Android_NativeGamepad_Over_AndroidTv:
					_BindKey_OS = MyKeycode.GamepadLeftTrigger;
					break;
				case ECpcPlatform.Android_Phone:
				case ECpcPlatform.Android_NativeTv_Over_AndroidPhone:
				case ECpcPlatform.Android_Pult_ByMouse:
				default:
					_BindKey_OS = MyKeycode.MouseWheelDown | MyKeycode.CONTROL;
					break;
			}

            _BindKey_User = GlobalCPC.CpcPlatform == ECpcPlatform.IPhone ? MyKeycode.ZoomOut : MyKeycode.X;
		
			_RcKey = "Zoom out";
		}



		public override string GetCaption()
		{
			return CPC.Loc.g.GetString("Action_ZoomOut");
		}

		public override EAction GetID()
		{
			return EAction.ZoomOut;
		}

		public override EActionType GetActionType()
		{

			return EActionType.Video;
		}

		public override string GetECommandString()
		{
			return "ZoomOut";
		}

		public override void Execute(ExecuteParam prm)
		{
			// False asks for the outward direction, mirroring ZoomIn's true.
			if (ActionsManager.TryDoUiZoom(false)) return;

			if (ZoomIn.IsPossibleVideoActions())
			{
				var s = GraphStatus.g_CurrentStatus;
				// When an OSD exists but shows no zoom mode, the key is ignored unless playback or
				// buffering is in progress.
				if (ActionsWindow.OSD != null)
					if (!ActionsWindow.OSD.IsZoom() && (s == null || !s.IsPlaybackOrBuffering))
						return;
				// Clamped to the minimum, so at 71 one step gives 70.
				int zoom = ZoomIn.GetZoom() - ZoomIn.ZoomStep;
				zoom = Math.Max(ZoomIn.ZoomMin, zoom);
				// The result is ignored; the OSD is refreshed even when SetZoom rejected the
				// value.
				ZoomIn.SetZoom(zoom);
				if (ActionsWindow.OSD != null)
					ActionsWindow.OSD.OnZoomChanged();
			}
		}
	}
}
