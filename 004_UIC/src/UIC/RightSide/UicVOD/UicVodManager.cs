/*
 * Links VOD UI actions to one VodProcessor held by the static instance _m. StartUsing creates the
 * instance on first use, connects the UI owner and source, and subscribes to logo-download events.
 * StopUsing disconnects the UI and unsubscribes but keeps the processor alive. OnLeftMenuMode
 * stops the processor and drops the instance when the user leaves the VOD modes, unless a
 * customization flag says to keep it. Item clicks are routed by item type: films are played,
 * downloaded, described or first have details requested; channel-list entries switch the channel;
 * genre folders may pass through parental control; everything else goes to the processor.
 */
using System;
using System.Collections.Generic;

namespace UIC.RightSide.UicVOD
{
    public class UicVodManager
    {
        /// <summary>
        /// Null before the first StartUsing and after OnLeftMenuMode discards the instance. Static
        /// callers and the update indicator check it before use.
        /// </summary>
        public static UicVodManager _m;
        VOD.VodProcessor _VodProcessor;
        bool _bDescriptionMode = false;
        /// <summary>
        /// Holds the film whose description was last opened by a click in description mode. A
        /// second click on the same film plays it instead. Setting bDescriptionMode clears it.
        /// </summary>
        VOD.VodNode _LastDescriptionModeNode;

        public static void StartUsing(VOD.VodProcessor.IVodProcessorUIOwner ui, VOD.IVodSource startParam)
        {
            // A repeated StartUsing reuses the existing instance and processor. It only reconnects
            // the UI and runs Start again.
            if (_m == null)
                _m = new UicVodManager();            
            _m._VodProcessor.ConnectUI(ui, startParam);
            _m.Start();
        }
        public static void StopUsing()
        {
            if (_m == null)
                return;
            // Passing nulls detaches the UI but leaves the processor and _m in place, so the next
            // StartUsing continues with the same processor state.
            _m._VodProcessor.ConnectUI(null, null);
            _m.StopOnlyUicPart();
        }
        public static void OnLeftMenuMode(UIC.LeftSide.ELeftSideMode m)
        {
            if (_m == null)
                return;
            // Any mode other than VOD or VODInfo discards the manager, unless
            // NotDestroyVodProcessorWhenCloseVodUI is set.
            if (m != UIC.LeftSide.ELeftSideMode.VOD && m != UIC.LeftSide.ELeftSideMode.VODInfo && !CPC.Customization.Manager.Current.IsUicFlag(CPC.Customization.BaseCustom.EUicFlag.NotDestroyVodProcessorWhenCloseVodUI))
            {
                _m._VodProcessor.Stop();
                _m = null;
            }
        }

        private UIC.AppWindows.AppWindow OwnerAppWindow
        {
            get
            {
                return UIC.AppWindows.AppWindowsManager.MainWindow;
            }
        }
        public VOD.IVodProcessor VodProcessor
        {
            get
            {
                return _VodProcessor;
            }
        }
        public bool bOnlineSearchMode
        {
            get
            {
                // Masking and comparing tests whether the online-request bit is set, whatever the
                // other source flags are.
                return (VodProcessor.GetSourceFlags() & VOD.IVodSourceFlags.GET_FLAG_OnlineRequests) == VOD.IVodSourceFlags.GET_FLAG_OnlineRequests;
            }
        }
        public bool bDescriptionMode
        {
            get
            {
                return _bDescriptionMode;
            }
            set
            {
                _bDescriptionMode = value;
                // Any assignment, even of the same value, forgets the remembered node.
                _LastDescriptionModeNode = null;
            }
        }

        public UicVodManager()
        {
            _VodProcessor = new VOD.VodProcessor();
        }

        /// <summary>
        /// With onlySerials, only nodes whose parent item is a VodSerialFolder are searched. Others
        /// give false and null. The live processor is asked when the manager exists; otherwise the
        /// VodCache singleton is asked. The result is true only when a neighbour was found and its
        /// item has LastReady set, so nextVodItem can be non-null while the result is false.
        /// </summary>
        public static bool RequestNextOrPrevItem(VOD.VodNode findNode, bool next, out VOD.VodNode nextVodItem, bool onlySerials)
        {
            if (onlySerials && (findNode == null || findNode.Parent == null || findNode.Parent.Item as VOD.VodSerialFolder == null))
            {
                nextVodItem = null;
                return false;
            }
            BaseTypes.DeviceID sourceDevice;
            if (_m != null)
            {
                sourceDevice = VOD.VodProcessor.CurrentSourceDeviceID;
                nextVodItem = _m._VodProcessor.RequestNextOrPrevItem(findNode, next);
            }
            else
            {
                nextVodItem = VOD.VodCache._m.RequestNextOrPrevItem(findNode, next, out sourceDevice);                
            }
            return nextVodItem != null && (nextVodItem.Item.PresentFlags & VOD.EFlags.LastReady) != 0;
        }

        public bool Start()
        {
            // Each start begins outside description mode.
            bDescriptionMode = false;
            ExchangeHub.LogosDownloader.OnUpdateVodSmallEvent += new ExchangeHub.LogosDownloader.OnUpdateVodSmallLogoHandler(OnUpdateVodSmallLogoProc);
            ExchangeHub.LogosDownloader.OnUpdateVodLargeEvent += new ExchangeHub.LogosDownloader.OnUpdateVodLargeLogoHandler(OnUpdateVodLargeEvent);
            ExchangeHub.LogosDownloader.OnUpdateChLogoEvent += new ExchangeHub.LogosDownloader.OnUpdateChLogoHandler(LogosDownloader_OnUpdateChLogoEvent);
            return true;
        }
        private void StopOnlyUicPart()
        {
            // Removal with new delegate instances works because C# matches delegates by target and
            // method, so the handlers added in Start are removed.
            ExchangeHub.LogosDownloader.OnUpdateVodSmallEvent -= new ExchangeHub.LogosDownloader.OnUpdateVodSmallLogoHandler(OnUpdateVodSmallLogoProc);
            ExchangeHub.LogosDownloader.OnUpdateVodLargeEvent -= new ExchangeHub.LogosDownloader.OnUpdateVodLargeLogoHandler(OnUpdateVodLargeEvent);
            ExchangeHub.LogosDownloader.OnUpdateChLogoEvent -= new ExchangeHub.LogosDownloader.OnUpdateChLogoHandler(LogosDownloader_OnUpdateChLogoEvent);
        }

        void OnUpdateVodSmallLogoProc(ExchangeHub.LogosDownloader.VodLogoUpdateParams p)
        {
            // The Tag carries the receiver that requested the image. Updates whose tag is not an
            // image receiver are ignored.
            VOD.IVodeBaseItemImageReceiver rec = p.Tag as VOD.IVodeBaseItemImageReceiver;
            if (rec != null)
            {
                rec.OnAsyncImageUpdate(p.File.GetLongFileName(), p.bError);
            }
        }
        void OnUpdateVodLargeEvent(ExchangeHub.LogosDownloader.VodLogoUpdateParams v)
        {
            VOD.IVodeBaseItemImageReceiver rec = v.Tag as VOD.IVodeBaseItemImageReceiver;
            if (rec != null)
            {
                rec.OnAsyncImageUpdate(v.File.GetLongFileName(), v.bError);
            }
        }
        void LogosDownloader_OnUpdateChLogoEvent(BaseTypes.ChannelID id, object tag, string fnameOrNull)
        {
        }

        /// <summary>
        /// Returns false only when the node has no film info. It returns true both when a panel is
        /// opened and when only a details request is sent. With a ready description, it stops the
        /// current download and then takes the first matching route. An existing film-info page
        /// gets the item directly. Without a left side manager, the full VODInfo mode opens. In VOD
        /// mode with room on the right, the right-side info opens. Otherwise VODInfo opens, unless
        /// the right side already shows VOD info.
        /// </summary>
        public bool OpenVodInfo(VOD.VodNode item)
        {
            if (item.FilmInfo_Get() == null)
                return false;
            if (item.IsReadyDescription())
            {
                _m.VodProcessor.StopCurrentDownloadProcess();
                if (UicVodFilmInfoPage.g_DirectAccess != null)
                {
                    UicVodFilmInfoPage.g_DirectAccess.OnSelect(item);
                }
                else if (this.OwnerAppWindow.LeftSideManager == null)
                {
                    UIC.DialogPanels.DlgPanelInitParams p = new UIC.DialogPanels.DlgPanelInitParams();
                    p.ObjectParam = item;
#pragma warning disable 618
                    // Warning 618, the obsolete-member warning, is silenced only around this call.
                    OwnerAppWindow.IUIMainApi_SwitchMode(UIC.LeftSide.ELeftSideMode.VODInfo, ERightSideMode.NoneNone, p);
#pragma warning restore 618
                }
                else if (OwnerAppWindow.LeftSideManager.LeftSideMode == UIC.LeftSide.ELeftSideMode.VOD && UicVodFilmInfoPage.IsPossibleInRightSize(OwnerAppWindow.DisplayState))
                {
                    OwnerAppWindow.IUIMainApi_SwitchMode(UIC.LeftSide.ELeftSideMode.VOD, ERightSideMode.VOD_Info, new UIC.DialogPanels.DlgPanelInitParams()
                    {
                        ObjectParam = item
                    });
                }
                else if (this.OwnerAppWindow.RightSideManager.RightSideMode != ERightSideMode.VOD_Info)
                {
                    UIC.DialogPanels.DlgPanelInitParams p = new UIC.DialogPanels.DlgPanelInitParams();
                    p.ObjectParam = item;
#pragma warning disable 618
                    OwnerAppWindow.IUIMainApi_SwitchMode(UIC.LeftSide.ELeftSideMode.VODInfo, ERightSideMode.NoneNone, p);
#pragma warning restore 618
                }
            }
            else
            {
                // With the description not yet ready, details are requested with the info-view tag
                // and no delay, and no panel is opened here.
                VodProcessor.RequestDetails(item, VOD.ERequestDetailsTag.ForInfoView, TimeSpan.Zero);
            }
            return true;
        }

        public enum EOpenMode
        {
            Open,
            Download
        }
        /// <summary>
        /// For a film, the path is recorded unless SingleLevelVOD is set. If its data is not ready,
        /// the result of a details request tagged for open-with-download is returned. Once ready,
        /// Open mode on a source with the playback flag plays the single file. In all other cases,
        /// a film with more than one child film shows a part menu, Download mode downloads, and
        /// Open mode either shows the description or plays.
        /// </summary>
        public bool OnItemClick(VOD.VodNode item, EOpenMode eOpenMode = EOpenMode.Open)
        {
            VOD.VodFilm film = item.Item as VOD.VodFilm;

            if (film != null)
            {
                if (!CPC.Customization.Manager.Current.IsUicFlag(CPC.Customization.BaseCustom.EUicFlag.SingleLevelVOD))
                {
                    VodProcessor.ApplyCurrentPath(item);
                }
                if (item.IsDataReady2())
                {
                    if (eOpenMode != EOpenMode.Download && (VodProcessor.GetSourceFlags() & VOD.IVodSourceFlags.GET_FLAG_Playback) == VOD.IVodSourceFlags.GET_FLAG_Playback)
                        return PlaybackVodFilmFile(item, film.SingleFile);
                    else
                    {
                        if (item.GetChildFilmCount() > 1)
                        {
                            OnMenuForFilmSubItems(item, eOpenMode == EOpenMode.Download);
                            return true;
                        }

                        if (eOpenMode == EOpenMode.Download)
                            return DownloadFilmFile(item, film.SingleFile);
                        else
                        {
                            bool bDescrMode = bDescriptionMode;
                            // Example: with description mode on, clicking film A opens its info
                            // and remembers A. Clicking A again plays it. Clicking B instead opens
                            // B's info.
                            if (bDescrMode && _LastDescriptionModeNode != null && _LastDescriptionModeNode.IsSame(item))
                                bDescrMode = false;
                            if (bDescrMode)
                                return OpenVodInfo(_LastDescriptionModeNode = item);
                            else
                                return PlaybackVodFilmFile(item, film.SingleFile);
                        }
                    }
                }
                else
                    return VodProcessor.RequestDetails(item, VOD.ERequestDetailsTag.ForOpenWithDownload, TimeSpan.Zero);
            }
            else
            {
                VOD.VodSources.VodChListFilm chListItem = item.Item as VOD.VodSources.VodChListFilm;
                if (chListItem != null)
                {
                    // Only nodes of Channel type switch the channel. Other node types fall through
                    // to return false.
                    ChList.Node ch = chListItem._Node;
                    if (ch.Type == ChList.Node.EType.Channel)
                    {
                        CPC.Engines.Main.SetCurrentChannel(new CPC.Engines.SetChannelParams(ch, false)
                        {
                            bForceVodMode= true                            
                        });
                        return true;
                    }
                }
                else if (item.Item as VOD.VodGenreFolder2 != null)
                {
                    // Genre folders go through the parental-control check before the processor
                    // opens them.
                    return CheckParentControlAndOpen(item);
                }
                else
                    return _VodProcessor.DoItem(item);
            }
            // Reached only for channel-list items whose node is not a channel.
            return false;
        }

        private bool CheckParentControlAndOpen(VOD.VodNode item)
        {
            // Opens directly unless the genre is flagged adult and parental control is requested.
            if ((!(item.Item as VOD.VodGenreFolder2).Genre.IsAdultFlagOrCaption) || ! (ChList.ChListOptions.g_ParentControl.IsParentControlRequested()))
                return _VodProcessor.DoItem(item);
            // The folder opens only from the popup's OK callback. The method returns true at once,
            // whatever the user answers.
            UIC.DialogPanels.DlgPanelInitParams p = new UIC.DialogPanels.DlgPanelInitParams() { PopupOKEvent = delegate () { this._VodProcessor.DoItem(item); } };
            UIC.AppWindows.AppWindowsManager.DefaultDialogWindow.RaisePopupDlgPanel(UIC.LeftSide.ELeftSideMode.ParentControl, p);
            return true;
        }

        /// <summary>
        /// The support of File == null was add for online generate internet-links
        /// (for get final internet links no need separated links for film with parts, no need auto show parts for select)
        /// </summary>
        internal bool PlaybackVodFilmFile(VOD.VodNode vnode, VOD.VodFilmFile file)
        {
            // Returns false for non-film nodes without changing any UI state.
            VOD.VodFilm film = vnode.Item as VOD.VodFilm;
            if (film == null)
                return false;
            // Unless NotClearHistoryForVOD is set, the side panels are closed and the menu history
            // is cleared before playback starts.
            if (!CPC.Customization.Manager.Current.IsUicFlag(CPC.Customization.BaseCustom.EUicFlag.NotClearHistoryForVOD))
            {
                OwnerAppWindow.IUIMainApi_SwitchMode(UIC.LeftSide.ELeftSideMode.None, ERightSideMode.NoneNone, new UIC.DialogPanels.DlgPanelInitParams());
                OwnerAppWindow.MenuHistory.Clear();
            }
            // The film is wrapped as an engine channel for the current source device. The VOD node
            // is carried along so the engine stays in VOD mode.
            CPC.Engines.SetChannelParams p = new CPC.Engines.SetChannelParams(new ChList.Node(film.GetAsEngineChannel2(VOD.VodProcessor.CurrentSourceDeviceID, vnode, file)), false)
            {
                VodNode = vnode,
                bForceVodMode = true
            };
            return CPC.Engines.Main.SetCurrentChannel(p).IsGood;
        }

        /// <summary>
        /// Returns false when the node is not a film, when the same clip is already being
        /// downloaded, or when no record directory is returned. Otherwise the clip is queued and
        /// true is returned.
        /// </summary>
        public bool DownloadFilmFile(VOD.VodNode node, VOD.VodFilmFile file)
        {
            VOD.VodFilm film = node.Item as VOD.VodFilm;
            if (film == null)
                return false;
            BaseTypes.Channel ch = film.GetAsEngineChannel2(VOD.VodProcessor.CurrentSourceDeviceID,node, file);
            // The duplicate check uses the same empty second argument that DownloadClip receives
            // below.
            if (ExchangeHub.ClipsDownloadManager._m.IsClipAleadyInProcess(ch, ""))
                return false;

            ch.m_Caption = film.GetCaption();
            // Example: film "X" with a part whose caption or format is "Part 2" gets the caption
            // "X - Part 2". With no file, the caption is just "X".
            if (file != null)
                ch.m_Caption += " - " + file.GetCaptionOrFormat();
            string readyDir = CPC.PlatformDepended.FileSystem.GetRecordDirectoryAndAsk();
            if (readyDir == null)
                return false;

            NoPCL.PclFolder folder = new NoPCLImp.PclFolderImp(readyDir);
            ExchangeHub.ClipsDownloadManager._m.DownloadClip(ch, "", _VodProcessor.GetDefaultExtForDownload(), folder);
            return true;
        }

        public bool DoBack()
        {
            return this._VodProcessor.DoBack();
        }
        public bool DoRequestReceiveFilmsByIndexes(List<VOD.VodNode> nodes)
        {
            return this._VodProcessor.RequestReceiveFilmsByIndexes(nodes);
        }
        public bool DoRequestReceiveFilmsByIndex(List<ChList.Node> nodes, int index)
        {
            return this._VodProcessor.RequestReceiveFilmsByIndex(nodes, index);
        }

        /// <summary>
        /// Returns null when there are no genres. The list is returned unchanged when the last
        /// genre in the path, or any listed genre, is an "all" entry. Otherwise a new list is built
        /// with an All2 entry at the path genre's level first. Example: [Drama, Comedy] with the
        /// path ending at a level-2 genre gives [All(level 2), Drama, Comedy].
        /// </summary>
        public List<VOD.VodGenre> GetGenresWithAllGenresIfNeed()
        {
            List<VOD.VodGenre> LastGenres = VodProcessor.GetLastGenres();
            if (LastGenres == null || LastGenres.Count == 0)
                return null;
            VOD.VodGenre lastInPath = VodProcessor.GetLastGenreInPath();
            if (lastInPath.IsAll)
                return LastGenres;
            foreach (VOD.VodGenre v in LastGenres)
            {
                if (v.IsAll)
                    return LastGenres;
            }
            List<VOD.VodGenre> outList = new List<VOD.VodGenre>()
            {
                VOD.VodGenre.All2(lastInPath.Level)
            };
            outList.AddRange(LastGenres);
            return outList;
        }


        /// <summary>
        /// Walks down the node tree. A node with no children does nothing. A single child is
        /// entered without asking. Several children are offered in a list dialog, and the choice
        /// either opens a film or recurses into the chosen node.
        /// </summary>
        public void OnMenuForFilmSubItems(VOD.VodNode serial, bool forDownload)
        {
            if (serial.Childs == null || serial.Childs.Count == 0)
                return;
            if (serial.Childs.Count > 1)
            {
                List<string> lst = new List<string>();
                int num = 1;
                foreach (VOD.VodNode node in serial.Childs)
                {
                    string capt = node.GetCaption();
                    // A child with an empty caption is listed by its 1-based position. For
                    // example, captions "" and "Ep 2" become "1" and "Ep 2".
                    lst.Add(string.IsNullOrEmpty(capt) ? num.ToString() : node.GetCaption());
                    num += 1;
                }
                UIC.PlatformDepended.API.PlatformDialogs.ShowCustomListDlg(lst, -1, null, delegate (int index)
                {
                    if (serial.Childs[index].Item as VOD.VodFilm != null)
                    {
                        OpenFilmFromMenu(serial.Childs[index], forDownload);
                        return;
                    }
                    OnMenuForFilmSubItems(serial.Childs[index], forDownload);
                }, false);
                return;
            }
            if (serial.Childs[0].Item as VOD.VodFilm != null)
            {
                OpenFilmFromMenu(serial.Childs[0], forDownload);
                return;
            }
            OnMenuForFilmSubItems(serial.Childs[0], forDownload);
        }
        private void OpenFilmFromMenu(VOD.VodNode film, bool forDownload)
        {
            if (forDownload)
            {
                DownloadFilmFile(film, null);
                return;
            }
            // No specific file is passed, so playback or download works on the whole film node.
            PlaybackVodFilmFile(film, null);
        }
    }


}
