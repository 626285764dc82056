/*
 * Filters EPG events of every channel in the current channel tree by a text fragment and hands the
 * matches to the EPG list model. Text shorter than MIN_CHARS leaves search mode. On the UI thread
 * it then brings back the TV/radio channel list, if the left side is hidden, and restores the
 * current channel's event list. Search text hides the left side. The channel set is built on the
 * first search and reused until OnSetChannel drops it, with the current channel placed first. Each
 * channel's matches follow a header item that carries the channel caption.
 */
using System;
using System.Collections.Generic;

namespace UIC.Epg
{
    class EpgListSearcher_Mask : EpgListBaseSearcher
    {
        /// <summary>
        /// Text below this length ends search mode: "ab" restores the normal list, while "abc" runs
        /// a search.
        /// </summary>
        const int MIN_CHARS = 3;
        const bool bHideChannelListInSearchMode = true;

        /// <summary>
        /// EPG channels for the tree's channel nodes, with the current channel first; null means
        /// the next search rebuilds it together with _NodesMapCache.
        /// </summary>
        List<EPG.Data.EpgChannel> _EpgChannelsCache;
        /// <summary>
        /// Maps each EPG channel back to its tree node; passed to ApplyList along with the result
        /// items.
        /// </summary>
        Dictionary<EPG.Data.EpgChannel, ChList.Node> _NodesMapCache;
        /// <summary>
        /// Set by OnSetChannel; a default-constructed ID when no channel node is selected.
        /// </summary>
        BaseTypes.ChannelID _CurrentChannelID = new BaseTypes.ChannelID();
        EpgListModel _ListMode;

        public override bool IsFilterMode { get { return true; } }

        public EpgListSearcher_Mask(EpgListModel model)
            : base(model)
        {
            _ListMode = model;
        }


        public override void DoSearch(string text, bool fromBegin)
        {
            // Null, empty and short text all take this path, so clearing the box and typing one or
            // two characters act the same.
            if (String.IsNullOrEmpty(text) || text.Length < MIN_CHARS)
            {
                // Only the first short input after a search restores the list; further short
                // inputs return at once.
                if (_bSearchMode)
                {
                    _bSearchMode = false;

                    // The flag is cleared before the asynchronous UI work is queued, so a second
                    // short input arriving first does not queue another restore.
                    CPC.PlatformDepended.Sync.UIRunAsync(() =>
                    {
                        if (_Owner.IEpgListBaseSearcherOwner_OwnerAppWindow.LeftSideManager.LeftSideMode == LeftSide.ELeftSideMode.None)
                        {
                            _Owner.IEpgListBaseSearcherOwner_OwnerAppWindow.IUIMainApi_SwitchMode(LeftSide.ELeftSideMode.ChannelList_TvRadio, RightSide.ERightSideMode.EPG_List, new LeftSide.LeftSideInitParams());
                        }

                        _ListMode.SetEventsList(_Owner.IEpgListBaseSearcherOwner_CurrentEpgChannel, false);                            
                    });
                }

                return;
            }

            if (!_bSearchMode)
            {                    
                _bSearchMode = true;
            }

            // Switches only when the left side is not already None, so repeated keystrokes do not
            // trigger repeated mode switches.
            if (_Owner.IEpgListBaseSearcherOwner_OwnerAppWindow.LeftSideManager.LeftSideMode != LeftSide.ELeftSideMode.None)
            {
                _Owner.IEpgListBaseSearcherOwner_OwnerAppWindow.IUIMainApi_SwitchMode(LeftSide.ELeftSideMode.None, RightSide.ERightSideMode.EPG_List, new LeftSide.LeftSideInitParams());
            }

            var items = new List<EpgEventItemModel>();
            // One params object serves every channel; CreateListForEpgChannel sets its EpgChannel
            // before creating that channel's items.
            var prms = new EpgEventItemModel.EpgEventItemModelParams(_ListMode.ListStateAndBackground, _ListMode, _ListMode.LanguageID, _ListMode);

            if (_EpgChannelsCache == null)
            {
                _EpgChannelsCache = new List<EPG.Data.EpgChannel>();
                _NodesMapCache = new Dictionary<EPG.Data.EpgChannel, ChList.Node>();

                // Nodes that are not channels, and channels with no global EPG entry, are left out
                // of both caches.
                foreach (var ch in ChList.ChannelList._m.GetCurrentTree().Enums_GetAllChannelsNodes())
                {
                    if (ch.Type == ChList.Node.EType.Channel)
                    {
                        var ec = EPG.EpgInstance.MainStorage.FindGlobal(ch.Channel.m_ID);

                        if (ec != null)
                        {
                            _NodesMapCache[ec] = ch;

                            // Inserting at index 0 puts the current channel's matches at the top
                            // of the results.
                            if (ec.OrigenalChannel.m_ID.CompareIDes(_CurrentChannelID) == 0)
                                _EpgChannelsCache.Insert(0, ec);
                            else
                                _EpgChannelsCache.Add(ec);
                        }
                    }
                }
            }

            foreach (var ch in _EpgChannelsCache)
            {
                CreateListForEpgChannel(ch, prms, items, text);
            }

            // An empty list is applied when nothing matches.
            _ListMode.ApplyList(items, _NodesMapCache);
        }

        /// <summary>
        /// Appends matching events of one channel: a case-insensitive ordinal substring test on
        /// caption or description, in the language from prms.
        /// </summary>
        void CreateListForEpgChannel(EPG.Data.EpgChannel epgChannel,
            EpgEventItemModel.EpgEventItemModelParams prms, 
            List<EpgEventItemModel> items, 
            string text)
        {
			EpgListItemModelsList.IItemFactory f = _ListMode.ItemsList.ItemFactory;
            prms.EpgChannel = epgChannel;
			// The header is added just before the first match, so channels without matches add no
			// header.
			bool bFirstDayHeader = true;

            var lst = epgChannel?.Events;

            if (lst != null)
            {
                // The events are enumerated under the list's csEvents lock, so code that takes the
                // same lock cannot change them mid-loop.
                lock (lst.csEvents)
                {
                    foreach (var ev in lst.Events)
                    {
                        var txt = ev.GetDefaultEpgText(prms.LanguageID);

                        if (txt.Caption.IndexOf(text, System.StringComparison.OrdinalIgnoreCase) >= 0 ||
                            txt.Description.IndexOf(text, System.StringComparison.OrdinalIgnoreCase) >= 0)
                        {
                            if (bFirstDayHeader)
                            {
                                bFirstDayHeader = false;
                                // The header is a placeholder event made from the channel caption.
                                items.Add(f.CreateItem(prms, EPG.Data.EpgEvent.CreateFakeEventForDayHeader(epgChannel.OrigenalChannel.m_Caption)));
                            }

                            items.Add(f.CreateItem(prms, ev));
                        }
                    }
                }
            }
        }        

        /// <summary>
        /// Dropping the cache makes the next search rebuild it with the new current channel first;
        /// a null or non-channel node resets the ID so that no specific channel is preferred.
        /// </summary>
        public override void OnSetChannel(ChList.Node node)
        {
            _EpgChannelsCache = null;

            if (node != null && node.Type == ChList.Node.EType.Channel)
            {
                _CurrentChannelID = node.Channel.m_ID;
            }
            else
            {
                _CurrentChannelID = new BaseTypes.ChannelID();
            }
        }
    }
}
