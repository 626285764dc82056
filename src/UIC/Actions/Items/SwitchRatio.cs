/*
 * Steps the current channel's aspect ratio to the next one and applies it to the video output.
 * Execute takes the channel list's entry for the current channel, picks the ratio after its stored
 * one, applies it with SetRatio, and shows the result in the OSD. SetRatio saves the ratio in the
 * channel's Settings and then applies it to the global video window or, if there is none, to the
 * current graph. SetVideoWindowRatio does the same for a given graph, using that graph's local
 * copy of its channel.
 */
using System.Text;
using CPC.Engines;
using static CPC.Loc;
using UIC.OSD;
using Tools;
using BaseTypes;


namespace UIC.Actions.Items
{
	public class SwitchRatio : BaseAction
	{
		public SwitchRatio()
		{
			_BindKey_User = MyKeycode.V;
			_RcKey = "Ratio";
		}


		public override string GetCaption()
		{
			return g.GetString("Action_SwitchRatio");
		}

		public override EAction GetID()
		{
			return EAction.SwitchRatio;
		}

		public override EActionType GetActionType()
		{

			return EActionType.Video;
		}

		public override string GetECommandString()
		{
			return "Ratio";
		}


		public override void Execute(ExecuteParam prm)
		{
			if (ZoomIn.IsPossibleVideoActions())
			{
                var ch = CurrentChannelStore.UI_GetCurrent_Channel();
				// The ratio is read from the channel list entry, so a missing UI channel or list
				// entry ends the action with no feedback.
				if (ch == null) return;
				ch = ChList.ChannelList._m.FindChannel(ch.m_ID);
				if (ch == null) return;

				Ratio cur = ch.m_Ratio;
				Ratio nextRat = RatioFunctions.GetNextRatio(cur);

                SetRatio(nextRat);

                string STR = GetRationCaption(nextRat, false);
                // Unknow acts as the automatic setting: if the graph has detected a ratio, the OSD
                // adds that ratio's caption in brackets after the automatic caption.
                if (nextRat.Value == Ratio.Unknow().Value)
                {
					Ratio nextRatAuto = Main.CurrentGraph_GetAutoRatio();
                    if (nextRatAuto.Value != Ratio.Unknow().Value)
                    {
                        STR += string.Format(" [{0}]", GetRationCaption(nextRatAuto, false));
                    }
                }
                if (ActionsWindow.OSD != null)
				{
					ActionsWindow.OSD.ShowMsgInfoText(g.GetString("Ratio") + " - " + STR, OSD.OSDManager.ETextInfoType.Ratio, false);
				}
			}
		}

		/// <summary>
		/// div adds a " - " prefix; both callers here pass false.
		/// </summary>
		string GetRationCaption(Ratio r, bool div)
		{
			var sig = r.ToLocSting();
			return div ? " - " + sig : sig;
		}

		/// <summary>
		/// Returns false, after an error sound, only when there is neither a video window nor a
		/// graph. The channel's ratio is saved before that check, so it is kept even then.
		/// </summary>
		public static bool SetRatio(Ratio ratio)
		{
			CPC.Engines.Log.WriteLine("ratio " + ratio.ToString());

			BaseTypes.Channel curch = CurrentChannelStore.UI_GetCurrent_Channel();
			if (curch != null)
			{
				BaseTypes.Channel litech = ChList.ChannelList._m.FindChannel(curch.m_ID);
				if (litech != null)
				{
					litech.m_Ratio = ratio;
					ChList.ChannelList._m.TrySaveSingleChannelFromBase(litech, 
						ChList.Storage.ChannelsStorage.EQickSaveFields.Settings,
						true);
				}
			}

			if (Main.g_IVideoWindow != null)
			{
				Main.g_IVideoWindow.IVideoWindow_SetRatioManual(ratio);
			}
			else
			{
				var gr = Main.GetCurrentGraph();
				if (gr != null)
				{
					gr.VideoWindow_SetRatio(ratio);
				}
				else
				{
					UIC.PlatformDepended.API.UiSounds.PlayError();
					return false;
				}
			}

            return true;

		}

        /// <summary>
        /// Unlike SetRatio, this always targets the given graph and saves that graph's local
        /// channel copy, with no video-window fallback.
        /// </summary>
        public static void SetVideoWindowRatio(BaseEngine.Graph gr, BaseTypes.Ratio vr)
        {
            gr.VideoWindow_SetRatio(vr);
            var ch = CPC.Engines.CurrentChannelStore.GetLocalCopyOfCurrentChannel(gr);
            if (ch != null)
            {
                ch.m_Ratio = vr;
                ChList.ChannelList._m.TrySaveSingleChannelFromBase(ch,
                    ChList.Storage.ChannelsStorage.EQickSaveFields.Settings, true);
            }
        }
    }
	
	
}
