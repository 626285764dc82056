/*
 * Enforces parental control over channel switching and over programmes already playing. Init must
 * run first: it stores the EPG storage and the password-dialog callback and subscribes to the
 * storage's age-rating event. UpdatePlaybackChannelsList records the playing graphs and tells the
 * storage which channels are open and the configured age. When the storage later reports rated
 * channels, their graphs are matched through the recorded list, switched into dialog mode, and the
 * callback is raised. The delegate handed to it resets dialog mode on all graphs. PCCheckChannel
 * runs the same dialog path for an adult channel before it is set.
 */
using System.Collections.Generic;
using BaseEngine;
using BaseTypes;
using ChList;
using EPG.Data;

namespace CPC.Engines.Storage
{
	public class ParentControlBC
	{
        public delegate void AfterShowAskPasswordDialog();
        // empty tag mean not show child
        public delegate void ShowAskPasswordDialogEvent(ChannelID channelID, SetChannelParams tag, AfterShowAskPasswordDialog proc);

		EpgDataStorage m_EpgDataStorage;
		/// <summary>
		/// Graph snapshot from the last UpdatePlaybackChannelsList, used to map rated EPG channels
		/// back to graph IDs.
		/// </summary>
		List<GraphDescription> m_GraphDescriptionList = new List<GraphDescription>();

        private event ShowAskPasswordDialogEvent ShowAskPasswordDialog;

        public ParentControlBC()
        {
        }

        public static ParentControlBC _m = new ParentControlBC();
        public void Init(EpgDataStorage epg, ShowAskPasswordDialogEvent dlg)
        {
            m_EpgDataStorage = epg;
            ShowAskPasswordDialog = dlg;
            m_EpgDataStorage.OnParentControlRequestEvent += new ParentControlRequestEvent(OnEpgParentControlEvent);
        }

        /// <summary>
        /// True means go ahead: protection is disabled or no dialog handler is set. Otherwise it
        /// marks the given graphs, raises the dialog and returns false; the completion delegate
        /// clears dialog mode on all graphs, not only the marked ones.
        /// </summary>
        bool ShowAskDialog(List<GraphID> grList, ChannelID channelID, SetChannelParams dialogTag)
        {
            if (ChListOptions.g_ParentControl.IsDisabledProtection()) return true;
            if (ShowAskPasswordDialog == null) return true;

            // Для того чтобы не показывались на остановленных графах не нужняюсь панели
            if (grList != null && grList.Count > 0)
            {
                foreach (GraphID g in grList)
                {
                    Graph gr = Main.GetGraph(g);
                    if (gr != null)
                        gr.ParentControlDialogMode(true);
                }
            }

            this.ShowAskPasswordDialog(channelID, dialogTag,
                delegate()
                {
                    AllGraphs.ResetParentControlDialogMode();
                    return;
                }
            );

            // если диалог синхронный то нечего и ждать
            return false;
        }

        public void UpdatePlaybackChannelsList(GraphDescriptionList gr)
		{
			// Does nothing before Init has set the storage.
			if (m_EpgDataStorage == null)
				return;

            if (!ChListOptions.g_ParentControl.IsParentControlRequested()) return; // ! false

			m_GraphDescriptionList.Clear();
			List<ChannelID> listChannelID = new List<ChannelID>();
			if(gr != null && gr.m_List!=null)
			{
				m_GraphDescriptionList.AddRange(gr.m_List);
				foreach(GraphDescription g in gr.m_List)
				{
					// Graphs without a channel are kept in the snapshot but not reported as open
					// channels.
					if (!g.m_ChannelID.IsEmpty())
						listChannelID.Add(g.m_ChannelID);
				}
			}

            m_EpgDataStorage.UpdateOpenedChannels(listChannelID, ChListOptions.g_ParentControl.IsParentControlRequested() ? ChListOptions.g_ParentControl.GetAge() : 0);
        }
		
		/// <summary>
		/// True lets the switch proceed; false means the password dialog was raised for this adult
		/// channel.
		/// </summary>
		public bool PCCheckChannel(ChannelID id, SetChannelParams dialogTag)
		{
            // ! false & dialogTag == null
            if (!ChListOptions.g_ParentControl.IsParentControlRequested()) return true;

			if (!ChListOptions.g_ParentControl.IsAdultChannel(id)) return true;
            if (!ShowAskDialog(null, id, dialogTag)) return false;

            return true;
        }

        // async
        void OnEpgParentControlEvent(EpgDataStorage storage, int age, List<EpgChannel> channels)
        {
			// см. кодировку событий в EpgDataStorage, чтобы знать что сработало не по возрасту
			if (!ChListOptions.g_ParentControl.IsParentControlRequested()) return; // ! false
			// Only a rating strictly above the configured age prompts; with 16 configured, 16 is
			// ignored and 18 asks.
			if (age <= ChListOptions.g_ParentControl.GetAge()) return;	// возраст не тот, то не выскакивают пароли

			List<GraphID> localDescriptionList = new List<GraphID>();
			foreach (var item in channels)
			{
				// Each rated channel adds the first playing graph showing it; channels with no
				// matching graph add nothing.
				foreach (GraphDescription grDescription in m_GraphDescriptionList)
					if (grDescription.m_ChannelID.CompareIDes(item.OrigenalChannel.m_ID) == 0)
					{ localDescriptionList.Add(grDescription.m_GraphID); break; }
			}

            // Raised with an empty channel ID and no tag, even when no graph matched.
            ShowAskDialog(localDescriptionList, default(ChannelID), null);
		}
	}
}
