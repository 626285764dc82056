/*
 * Filter-style search. Once the text reaches MIN_CHARS it hides the left channel list and collects
 * every event of every AV channel in the current tree whose caption or description contains the
 * text. Events are grouped under one header item per channel, then handed with a channel-to-node
 * map to the list model. Shorter text ends search mode and restores the channel list and the
 * current channel's events. The channel cache is built when first needed and dropped by
 * OnSetChannel, which also records which channel goes first.
 */
using System;
using System.Collections.Generic;
using BaseTypes;
using EPG;
using EPG.Data;
using ChList;
using UIC.AppWindows;
using UIC.Helpers;
using UIC.LeftSide;
using UIC.DialogPanels;
using static UIC.PlatformDepended.API;
using static CPC.PlatformDepended;
using System.Windows.Forms;


namespace UIC.RightSide.UicEpg
{
	internal class EpgListSearcher_Mask : EpgListBaseSearcher
	{
        private List<EpgChannel> _EpgChannelsCache = null;
        const int MIN_CHARS = 3;

		public override bool IsFilterMode { get{ return true; } }

		// это для поиска по маске
		Dictionary<EpgChannel, Node> _NodesMapCache;
		ChannelID _CurrentChannelID;
		EpgListModel _ListMode;
		const bool bHideChannelListInSearchMode = true;

		public EpgListSearcher_Mask(EpgListModel model) :
			base(model)
		{
			_ListMode = model;
		}

        public override void DoSearch(string text, bool fromBegin)
        {
			// Short text acts only when leaving search mode. The restore is queued through
			// Sync.UIRunAsync instead of being done inline.
			if (string.IsNullOrEmpty(text) || text.Length < MIN_CHARS)
			{
				if (_bSearchMode)
				{
					_bSearchMode = false;
					Sync.UIRunAsync((Action)
					 (() =>
					 {
						 // The channel list is switched back only if the left side is still
						 // hidden.
						 if (_Owner.IEpgListBaseSearcherOwner_OwnerAppWindow.LeftSideManager.LeftSideMode == ELeftSideMode.None)
						 {
							 _Owner.IEpgListBaseSearcherOwner_OwnerAppWindow.IUIMainApi_SwitchMode(ELeftSideMode.ChannelList_TvRadio, 
								 ERightSideMode.EPG_List, new DlgPanelInitParams());
						 }

						 _ListMode.SetEventsList(_Owner.IEpgListBaseSearcherOwner_CurrentEpgChannel, false, null);
					 }
					 ));
				}
				return;
			}
			_bSearchMode = true;

			// The flag is a const true, so the left side is always hidden during search.
			if (bHideChannelListInSearchMode)
			{
				if (_Owner.IEpgListBaseSearcherOwner_OwnerAppWindow.LeftSideManager.LeftSideMode != ELeftSideMode.None)
				{
					_Owner.IEpgListBaseSearcherOwner_OwnerAppWindow.IUIMainApi_SwitchMode(ELeftSideMode.None,
						ERightSideMode.EPG_List, new DlgPanelInitParams());
				}
            }

			List<EpgEventItemModel> items = new List<EpgEventItemModel>();
            EpgEventItemModel.EpgEventItemModelParams prms = new EpgEventItemModel.EpgEventItemModelParams(_ListMode.ListStateAndBackground, _ListMode,
				_ListMode.LanguageID, _ListMode);

			// Rebuilt only when null. If two nodes share one EPG channel, the map keeps the last
			// node while the list holds the channel twice.
			if (_EpgChannelsCache == null)
			{
				_EpgChannelsCache = new List<EpgChannel>(); 
				_NodesMapCache = new Dictionary<EpgChannel, Node>();
				ChannelTree tree = ChList.ChannelList._m.GetCurrentTree();

				foreach (Node n in tree.Enums_GetAllChannelsNodes())
				{
					if (n.Type == Node.EType.AV)
					{
						var epgCh = EpgInstance.MainStorage.FindGlobal(n.Channel.m_ID);

						if (epgCh != null)
						{
							_NodesMapCache[epgCh] = n;
							if (epgCh.OrigenalChannel.m_ID.CompareIDes(_CurrentChannelID) == 0)
								_EpgChannelsCache.Insert(0, epgCh);//помещаем текущий канал первым в списке для поиска
							else
								_EpgChannelsCache.Add(epgCh);
						}
					}
				}
            }

			foreach (EpgChannel epgCh in _EpgChannelsCache)
			{
				CreateListForEpgChannel(epgCh, prms, items, text);
			}

			_ListMode.ApplyList(items, _NodesMapCache);
		}

		/// <summary>
		/// channelCaptionAdded is true while the channel header is still pending. The header is a
		/// fake day-header event carrying the channel caption, added once before the first match,
		/// so channels with no match add nothing.
		/// </summary>
		private void CreateListForEpgChannel(EpgChannel epgChannel, EpgEventItemModel.EpgEventItemModelParams prms, List<EpgEventItemModel> items, string text)
		{
			EpgListItemModelsList.IItemFactory factory = _ListMode.ItemsList.ItemFactory;
			// One params object serves every channel; its EpgChannel is set here before this
			// channel's items are created.
			prms.EpgChannel = epgChannel;
            bool channelCaptionAdded = true;

			EpgEventList evList = epgChannel != null ? epgChannel.Events : null;

			if (evList != null)
			{
				lock (evList.csEvents)
				{
					foreach (EpgEvent ev in evList.Events)
					{
						EpgEventText ett = ev.GetDefaultEpgText(prms.LanguageID);

						if (ett.Caption.IndexOf(text, StringComparison.OrdinalIgnoreCase) >= 0
							|| ett.Description.IndexOf(text, StringComparison.OrdinalIgnoreCase) >= 0
							)
						{
							if (channelCaptionAdded)
							{
								channelCaptionAdded = false;
								items.Add(factory.CreateItem(prms, EpgEvent.CreateFakeEventForDayHeader(epgChannel.OrigenalChannel.m_Caption)));
							}

							items.Add(factory.CreateItem(prms, ev));
						}
					}
				}
			}
		}

		/// <summary>
		/// Clears the cache so the next search rebuilds it with this channel first. A null or
		/// non-AV node stores an empty ChannelID.
		/// </summary>
		public override void OnSetChannel(Node node)
		{
			_EpgChannelsCache = null;

			if (node != null && node.Type == Node.EType.AV)
			{
				_CurrentChannelID = node.Channel.m_ID;
			}
			else
			{
				_CurrentChannelID = new ChannelID();
			}
		}
	}	
}
