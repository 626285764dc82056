/*
 * Gates channel switches and EPG age-rating alerts behind a password dialog that the caller
 * supplies. Init must run first: it stores the EPG storage and the dialog callback, and subscribes
 * to the storage's parent control event. UpdatePlaybackChannelsList caches the playing graph
 * descriptions and sends their channel IDs to the storage. When the storage raises its event, the
 * handler maps flagged channels back to the cached graphs and asks for the password.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using MinoBex;


namespace ElmeVex
{
/// <summary>
/// Parent Control Class. 
/// </summary>
	public class ParentControlBC
	{
		public static ParentControlBC _m = new ParentControlBC();
		public delegate bool ShowAskPasswordDialogEvent();
		private event ShowAskPasswordDialogEvent ShowAskPasswordDialog;
		/// <summary>
		/// Stays null until Init, and UpdatePlaybackChannelsList does nothing while it is null.
		/// </summary>
		EPG.Data.EpgDataStorage m_EpgDataStorage = null;
		/// <summary>
		/// Replaced on each UpdatePlaybackChannelsList call and searched by OnEpgParentControlEvent
		/// to find the graphs of flagged channels.
		/// </summary>
		List<CGraphDescription> m_GraphDescriptionList = new List<CGraphDescription>();
		//==========================================================================
		public ParentControlBC()
		{
		}
		//==========================================================================
		public void Init(EPG.Data.EpgDataStorage epg, ShowAskPasswordDialogEvent dlg)
		{
			m_EpgDataStorage = epg;
			ShowAskPasswordDialog = dlg;
			m_EpgDataStorage.OnParentControlRequestEvent += new EPG.Data.ParentControlRequestEvent(OnEpgParentControlEvent);
		}
		//==========================================================================
		private bool ShowAskDialog(List<CGraph> grList)
		{
			// Parent control disabled. 
			if( ChList.ChListOptions.g_ParentControl.IsDisabledProtection() )
			{
				// When protection is disabled or no dialog callback is set, access is granted
				// without asking.
				return true;
			}
			if( ShowAskPasswordDialog == null)
			{
				return true;
			}
			//==
			if( grList != null && grList.Count > 0)
			{
				foreach( MinoBex.CGraph gr in grList)
				{
					// Graphs stay in dialog mode when the password is refused; only an accepted
					// password resets them.
					gr.ParentControlDialogMode(true);
				}
			}
			//==
			if(ShowAskPasswordDialog())
			{
				MinoBex.CGraph.stResetParentControlDialogMode();
				return true;
			}
			else
			{
				return false;
			}
		}
		//==========================================================================
		public void UpdatePlaybackChannelsList( MinoBex.CGraphDescriptionList gr)
		{
			if( m_EpgDataStorage == null)
			{
				return;
			}
			if( !ChList.ChListOptions.g_ParentControl.IsParentControlRequested() )
			{
				return;
			}
			//== 
			m_GraphDescriptionList.Clear();
			List<BaseTypes.ChannelID> listId = new List<BaseTypes.ChannelID>();
			if( gr != null && gr.m_List != null )
			{
				m_GraphDescriptionList.AddRange( gr.m_List);
				foreach( MinoBex.CGraphDescription des in gr.m_List)
				{
					if( false == des.m_ChannelID.IsEmpty())
					{
						// Empty IDs are skipped, so the storage gets only real channels.
						listId.Add( des.m_ChannelID );
					}
				}
			}
			//==
			m_EpgDataStorage.UpdateOpenedChannels( listId, ChList.ChListOptions.g_ParentControl.IsParentControlRequested() ? ChList.ChListOptions.g_ParentControl.GetAge() : 0 );
		}
		//==========================================================================
		/// <summary>
		/// Checks chanel id. 
		/// </summary>
		/// <param name="id"></param>
		/// <returns>If return == false, deinies changing to the channel. </returns>
		public bool OnChannelChange(BaseTypes.ChannelID id)
		{
			// Parent control is not requested: allow the change.
			if( ! ChList.ChListOptions.g_ParentControl.IsParentControlRequested() )
			{
				return true;
			}
			// Check channel ID:
			if( false == ChList.ChListOptions.g_ParentControl.IsAdultChannel( id ))
			{
			return true;
			}
			//=====
			if( ! ShowAskDialog(null) ) // Deselect.
			{
				// A refused password denies the switch; non-adult channels never reach the dialog.
				return false;
			}
			return true;
		}
		//==========================================================================
		private void OnEpgParentControlEvent(EPG.Data.EpgDataStorage storage, int age, List<EPG.Data.EpgChannel> channels)
		{
			if( ChList.ChListOptions.g_ParentControl.IsParentControlRequested() )
			{
				// Only a rating above the configured age asks: with 12 configured, age 16 asks and
				// age 12 does not.
				if( age > ChList.ChListOptions.g_ParentControl.GetAge())
				{
					List<MinoBex.CGraph> grList = new List<MinoBex.CGraph>();

					// Find graph descriptions for flagged channels:
					foreach( EPG.Data.EpgChannel ch in channels)
					{
						foreach( MinoBex.CGraphDescription gr in m_GraphDescriptionList)
						{
							if( gr.m_ChannelID.CompareIDes( ch.ChannelID ) == 0 ) // Found:
							{
								grList.Add( gr.m_ID );
								// The break keeps at most one graph per flagged channel, the first
								// description that matches.
								break;
							}
						}
					}
					// The dialog result is ignored here.
					ShowAskDialog( grList);
				}
			}
		}
	}
}
