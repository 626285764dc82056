/*
 * Cycles the letterbox mode of the current playback graph and keeps the choice on the current
 * channel. Execute reads the graph's mode, gets the following mode from
 * LetterBoxFunctions.GetNext, applies it through SetLetterBox, and then shows the new mode's
 * caption in the OSD. Both SetLetterBox overloads store the mode on the channel list's entry for
 * the current channel, save only its Settings fields, and pass the mode to the global video window
 * when there is one. The graph overload first sets the mode on the given graph.
 */
using System.Text;
using CPC.Engines;
using static CPC.Loc;
using UIC.OSD;
using Tools;
using BaseTypes;


namespace UIC.Actions.Items
{
	public class SwitchLetterBox : BaseAction
	{
		public SwitchLetterBox()
		{
			_BindKey_User = MyKeycode.B;
		}


		public override string GetCaption()
		{
			return g.GetString("LetterBox");
		}

		public override EAction GetID()
		{
			return EAction.SwitchLetterBox;
		}

		public override EActionType GetActionType()
		{

			return EActionType.Video;
		}

		public override string GetECommandString()
		{
			return "LetterBox";
		}


		public override void Execute(ExecuteParam prm)
		{
			if (ZoomIn.IsPossibleVideoActions())
			{
				var gr = Main.GetCurrentGraph();
				if (gr == null)
				{
					// With no graph there is nothing to cycle, so the result flag reports failure
					// and no OSD message appears.
					prm.BoolResult = false;
					return;
				}

				ELetterBox cur = gr.VideoWindow_GetLetterBox();
				ELetterBox nextLb = CPC.Helpers.LetterBoxFunctions.GetNext(cur);

				SetLetterBox(gr, nextLb);

				var STR = g.GetString("LetterBox") + " " + CPC.Helpers.LetterBoxFunctions.GetLetterBoxCaption(nextLb);
				

                if (ActionsWindow.OSD != null)
                    ActionsWindow.OSD.ShowMsgInfoText(STR, OSDManager.ETextInfoType.LetterBox, false);

			}
		}




		/// <summary>
		/// This overload works without a graph: it logs the mode and returns true even when no
		/// channel or video window is found.
		/// </summary>
		public static bool SetLetterBox(ELetterBox lb)
		{
			CPC.Engines.Log.WriteLine("LetterBox " + lb.ToString());

			BaseTypes.Channel curch = CurrentChannelStore.UI_GetCurrent_Channel();
			if (curch != null)
			{
				// The UI's current channel is looked up again by ID in the channel list, and the
				// entry found there is the one changed and saved.
				BaseTypes.Channel litech = ChList.ChannelList._m.FindChannel(curch.m_ID);
				if (litech != null)
				{
					litech.m_LetterBox = lb;
					ChList.ChannelList._m.TrySaveSingleChannelFromBase(litech,
						ChList.Storage.ChannelsStorage.EQickSaveFields.Settings,
						true);
				}
			}

			if (Main.g_IVideoWindow != null)
			{
				Main.g_IVideoWindow.IVideoWindow_LetterBox(lb);
			}
			return true;

		}




		public static void SetLetterBox(BaseEngine.Graph gr, ELetterBox lb)
		{
			// The graph is updated before the channel is saved, so playback changes even if no
			// channel entry is found.
			gr.VideoWindow_SetLetterBox(lb);

			BaseTypes.Channel curch = CurrentChannelStore.UI_GetCurrent_Channel();
			if (curch != null)
			{
				BaseTypes.Channel litech = ChList.ChannelList._m.FindChannel(curch.m_ID);
				if (litech != null)
				{
					litech.m_LetterBox = lb;
					ChList.ChannelList._m.TrySaveSingleChannelFromBase(litech,
						ChList.Storage.ChannelsStorage.EQickSaveFields.Settings,
						true);
				}
			}

			if (Main.g_IVideoWindow != null)
			{
				Main.g_IVideoWindow.IVideoWindow_LetterBox(lb);
			}
		}

	}


}
