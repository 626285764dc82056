/*
 * Keeps the VOD user-interface state around one shared VOD processor and turns user actions on VOD
 * nodes into playback, downloads, description panels, sub-item menus or folder navigation.
 * StartUsing creates or reuses the static instance, connects the UI and subscribes to logo
 * download events. StopUsing disconnects the UI and unsubscribes but keeps the instance, which
 * OnLeftMenuMode stops and drops when VOD is left. Clicks enter through OnItemClick, which
 * branches on the item type and on data readiness, and requests details from the processor when
 * the data is not ready.
 */
using BaseTypes;
using ChList;
using NoPCL;

namespace UIC.RightSide.UicVOD
{
    public class UicVodManager
    {
        /// <summary>
        /// This is the shared instance. It is null until StartUsing and again after OnLeftMenuMode
        /// stops the processor, so static callers check it first.
        /// </summary>
        public static UicVodManager _m;

        VOD.VodProcessor _VodProcessor;

        public static void StartUsing(VOD.VodProcessor.IVodProcessorUIOwner ui, VOD.IVodSource startParam)
        {
            // An instance kept from an earlier session is reused, so its processor survives a
            // StopUsing and StartUsing pair; only the UI connection and the event handlers are
            // renewed.
            if (_m == null) _m = new UicVodManager();
            _m._VodProcessor.ConnectUI(ui, startParam);
            _m.Start();
        }
        public static void StopUsing()
        {
            if (_m != null)
            {
                // Disconnects the UI by passing nulls and removes the logo handlers, but leaves _m
                // and its processor alive for a later StartUsing.
                _m._VodProcessor.ConnectUI(null, null);
                _m.StopOnlyUicPart();
            }
        }

        // Системные функции для отслеживания ухода VOD контроллера без использования кнопок.
        public static void OnLeftMenuMode(UIC.LeftSide.ELeftSideMode m)
        {
            // Any left-side mode other than the two VOD modes counts as leaving VOD. Unless the
            // customization flag keeps it, the processor is stopped and the instance dropped, so
            // the next StartUsing builds a new one.
            if (_m != null && m!= UIC.LeftSide.ELeftSideMode.VOD && m != UIC.LeftSide.ELeftSideMode.VODInfo)
            {
                if (!CPC.Customization.Manager.Current.IsUicFlag(CPC.Customization.BaseCustom.EUicFlag.NotDestroyVodProcessorWhenCloseVodUI))
                {
                    _m._VodProcessor.Stop(); _m = null;
                }
            }
        }
        #region для режима подсказок
        /// <summary>
        /// Finds the node after or before findNode for the hint mode, through the live processor
        /// when an instance exists and through the VOD cache otherwise. With onlySerials, the node
        /// must sit directly in a serial folder or the call fails at once. The call returns true
        /// only when a neighbour exists and carries the local EPG flag; nextVodItem is still filled
        /// when that flag is missing.
        /// </summary>
        public static bool RequestNextOrPrevItem(VOD.VodNode findNode, bool next, out VOD.VodNode nextVodItem, bool onlySerials)
        {
            if (onlySerials)
            {
                if (findNode == null || findNode.Parent == null || !(findNode.Parent.Item is VOD.VodSerialFolder))
                {
                    nextVodItem = null;
                    return false;
                }
            }
            
            DeviceID id;
            if (_m != null)
            {
                id = VOD.VodProcessor.CurrentSourceDeviceID;
                nextVodItem = _m._VodProcessor.RequestNextOrPrevItem(findNode, next);
            }
            else
            {
                nextVodItem = VOD.VodCache._m.RequestNextOrPrevItem(findNode, next, out id);
            }
            return (nextVodItem!= null && (nextVodItem.Item.PresentFlags & VOD.VodBaseItem.EPresentFlags.EPG_Local) != 0);
        } 
        #endregion

        #region Public part

        UIC.AppWindows.AppWindow OwnerAppWindow => UIC.AppWindows.AppWindowsManager.MainWindow;

        public VOD.IVodProcessor VodProcessor => _VodProcessor;

        public bool bOnlineSearchMode => (VodProcessor.GetSourceFlags() & VOD.ESourceFlags.OnlineSearch) == VOD.ESourceFlags.OnlineSearch;

        public bool bDescriptionMode
        {
            get
            {
                return _bDescriptionMode;
            }
            // Any assignment, even of the same value, forgets the node last opened in description
            // mode, so the next click on that node opens its description again instead of playing
            // it.
            set
            {
                _bDescriptionMode = value;
                _LastDescriptionModeNode = null;
            }
        }
        bool _bDescriptionMode = false;
        /// <summary>
        /// Holds the node whose description was last opened by a click in description mode; a
        /// second click on the same node plays it.
        /// </summary>
        VOD.VodNode _LastDescriptionModeNode = null;

        public UicVodManager()
        {
            _VodProcessor = new VOD.VodProcessor();
        }

        public bool Start()
        {
            bDescriptionMode = false;
            // Handlers added here are removed in StopOnlyUicPart. Removal with freshly created
            // delegates works because C# delegates with the same target and method compare equal.
            ExchangeHub.LogosDownloader.OnUpdateVodSmallEvent += new ExchangeHub.LogosDownloader.OnUpdateVodSmallLogoHandler(OnUpdateVodSmallLogoProc);
            ExchangeHub.LogosDownloader.OnUpdateVodLargeEvent += new ExchangeHub.LogosDownloader.OnUpdateVodLargeLogoHandler(OnUpdateVodLargeEvent);
            ExchangeHub.LogosDownloader.OnUpdateChLogoEvent += new ExchangeHub.LogosDownloader.OnUpdateChLogoHandler(LogosDownloader_OnUpdateChLogoEvent);
            return true;
        }
        void StopOnlyUicPart()
        {
            ExchangeHub.LogosDownloader.OnUpdateVodSmallEvent -= new ExchangeHub.LogosDownloader.OnUpdateVodSmallLogoHandler(OnUpdateVodSmallLogoProc);
            ExchangeHub.LogosDownloader.OnUpdateVodLargeEvent -= new ExchangeHub.LogosDownloader.OnUpdateVodLargeLogoHandler(OnUpdateVodLargeEvent);
            ExchangeHub.LogosDownloader.OnUpdateChLogoEvent -= new ExchangeHub.LogosDownloader.OnUpdateChLogoHandler(LogosDownloader_OnUpdateChLogoEvent);
        }
        void OnUpdateVodSmallLogoProc(ExchangeHub.LogosDownloader.VodLogoUpdateParams p)
        {
            // The tag carries the item that asked for the image, and any other tag is ignored.
            // Small and large logo updates are handled the same way: the file name and the error
            // flag go to the item.
            VOD.IVodeBaseItemImageReceiver item = p.Tag as VOD.IVodeBaseItemImageReceiver;
            if (item != null)
                item.OnAsyncImageUpdate(p.File.GetLongFileName(), p.bError);
        }
        void OnUpdateVodLargeEvent(ExchangeHub.LogosDownloader.VodLogoUpdateParams p)
        {
            VOD.IVodeBaseItemImageReceiver item = p.Tag as VOD.IVodeBaseItemImageReceiver;
            if (item != null)
                item.OnAsyncImageUpdate(p.File.GetLongFileName(), p.bError);
        }
        void LogosDownloader_OnUpdateChLogoEvent(ChannelID id, object tag, string fnameOrNull)
        {
            
        }

        /// <summary>
        /// Returns false and does nothing when the item has no film info. With a ready description,
        /// the method stops the current download process and shows the item in the first place that
        /// applies: an open film info page; a VODInfo left side when the window has no left-side
        /// manager; the right panel when VOD is on the left and the display allows it; otherwise a
        /// VODInfo left side, unless the right panel already shows the description. Without a ready
        /// description it requests details tagged OpenVodInfo and still returns true.
        /// </summary>
        public bool OpenVodInfo(VOD.VodNode item)
        {
            if (item.FilmInfo_Get() != null) //не null типа 
            {
                //есть данные для отображения - успешно их читаем и показываем
                if (item.IsReadyDescription)
                {
                    _m.VodProcessor.StopCurrentDownloadProcess();
                    if (UicVodFilmInfoPage.g_DirectAccess!=null)
                    {
                        UicVodFilmInfoPage.g_DirectAccess.OnSelect(item);
                    }
                    else if (OwnerAppWindow.LeftSideManager == null)
                    {
                        DialogPanels.DlgPanelInitParams p = new DialogPanels.DlgPanelInitParams();
                        p.ObjectParam = item;
                        OwnerAppWindow.IUIMainApi_SwitchMode(LeftSide.ELeftSideMode.VODInfo, ERightSideMode.NoneNone, p);
                    }
                    else if (OwnerAppWindow.LeftSideManager.LeftSideMode == LeftSide.ELeftSideMode.VOD && UicVodFilmInfoPage.IsPossibleInRightSize(OwnerAppWindow.DisplayState))
                    {
                        OwnerAppWindow.IUIMainApi_SwitchMode(LeftSide.ELeftSideMode.VOD, ERightSideMode.VOD_Info, new DialogPanels.DlgPanelInitParams() { ObjectParam = item });
                    }
                    else
                    {
                        if (OwnerAppWindow.RightSideManager.RightSideMode != ERightSideMode.VOD_Info)
                        {
                            DialogPanels.DlgPanelInitParams p = new DialogPanels.DlgPanelInitParams();
                            p.ObjectParam = item;
                            OwnerAppWindow.IUIMainApi_SwitchMode(LeftSide.ELeftSideMode.VODInfo, ERightSideMode.NoneNone, p);
                        }
                    }
                }
                else
                {
                    VodProcessor.RequestDetails(item, VOD.ERequestDetailsTag.OpenVodInfo, System.TimeSpan.Zero);
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// This is the main click handler. Unless the single-level flag is set, a film first
        /// becomes the processor's current path. When the film's data is not ready, details are
        /// requested with the DoItemChannel tag and that request's result is returned. When the
        /// data is ready, a single-file source plays at once, several child films open a chooser,
        /// and otherwise the single file is downloaded, played or, in description mode, described.
        /// </summary>
        public bool OnItemClick(VOD.VodNode item, UicVodManager.EOpenMode eOpenMode = UicVodManager.EOpenMode.Open)
        {
            VOD.VodFilm film = item.Item as VOD.VodFilm;
            if (film != null)
            {
                if (!CPC.Customization.Manager.Current.IsUicFlag(CPC.Customization.BaseCustom.EUicFlag.SingleLevelVOD))
                {
                    VodProcessor.ApplyCurrentPath(item);
                }

                if (item.IsDataReady2()) //не null типа 
                {
                    // Download mode skips this shortcut even for single-file sources, so it
                    // reaches the child count check and DownloadFilmFile.
                    if (eOpenMode!= UicVodManager.EOpenMode.Download && (VodProcessor.GetSourceFlags() & VOD.ESourceFlags.OnlyOneFile) == VOD.ESourceFlags.OnlyOneFile)
                    {
                        return PlaybackVodFilmFile(item, film.SingleFile);
                    }
                    else
                    {
                        int count = item.GetChildFilmCount();

                        // A count of 0 or 1 falls through to the single-file path with
                        // film.SingleFile.
                        if (count > 1)
                        {
                            OnMenuForFilmSubItems(item, eOpenMode == UicVodManager.EOpenMode.Download);
                            return true;
                        }
                        else
                        {
                            if (eOpenMode == UicVodManager.EOpenMode.Download)
                            {
                                return DownloadFilmFile(item, film.SingleFile);
                            }
                            else
                            {
                                // In description mode the first click on film A opens its
                                // description and records A. A second click on A plays it, while a
                                // click on film B opens B's description and records B instead.
                                bool selectDescription = bDescriptionMode;
                                if (selectDescription && _LastDescriptionModeNode != null)
                                {
                                    if (_LastDescriptionModeNode.IsSame(item))
                                        selectDescription = false;
                                }

                                // The assignment records the node before OpenVodInfo runs, even
                                // when that call then returns false.
                                if (selectDescription)
                                    return OpenVodInfo(_LastDescriptionModeNode = item);
                                else
                                    return PlaybackVodFilmFile(item, film.SingleFile);
                            }
                        }
                        
                    }
                }
                else
                {
                    return VodProcessor.RequestDetails(item, VOD.ERequestDetailsTag.DoItemChannel, System.TimeSpan.Zero);
                }
                
                
            }
            else
            {
                // На всякий случай, если вдруг добавят иные типы
                if (item.Item is VOD.VodSources.VodChListFilm)
                {
                    // A wrapped channel-list node switches to its channel in forced VOD mode; a
                    // wrapped node of any other type returns false.
                    Node n = (item.Item as VOD.VodSources.VodChListFilm)._Node;
                    if (n.Type == Node.EType.Channel)
                    {
                        CPC.Engines.Main.SetCurrentChannel(new CPC.Engines.SetChannelParams(n, false) { bForceVodMode = true });
                        return true;
                    }
                }
                else
                {
                    // Genre folders go through the parental-control check, and every other item
                    // goes to the processor.
                    if (item.Item is VOD.VodGenreFolder2)
                    {
                        return CheckParentControlAndOpen(item);
                    }
                    return _VodProcessor.DoItem(item);
                }
                return false;
            }
        }

        /// <summary>
        /// ВНИМАНИЕ - взодит в "_m.VodProcessor.DoItem(item)" только при открытии папок с жанрами, поэтому не делал обобщенной функции.
        /// </summary>
        private bool CheckParentControlAndOpen(VOD.VodNode item)
        {
            // The folder opens at once unless its genre is marked adult and parental control is
            // requested. In that case a parental-control popup is raised, the folder opens only
            // from its OK callback, and the method returns true straight away.
            VOD.VodGenreFolder2 f2 = item.Item as VOD.VodGenreFolder2;
            if (!f2.Genre.IsAdultFlagOrCaption || !ChList.ChListOptions.g_ParentControl.IsParentControlRequested())
            {
                return _VodProcessor.DoItem(item);
            }
            else
            {
                var p = new DialogPanels.DlgPanelInitParams();
                p.PopupOKEvent = ()=>
                {
                    _VodProcessor.DoItem(item);
                };
                UIC.AppWindows.AppWindowsManager.DefaultDialogWindow.RaisePopupDlgPanel(LeftSide.ELeftSideMode.ParentControl, p);
                return true;
            }
        }

        /// <summary>
        /// Wraps the film file (null from the sub-item menu) as an engine channel for the current
        /// source device and makes it the current channel in forced VOD mode; the result is the
        /// engine's IsGood. Unless NotClearHistoryForVOD is set, both sides are switched to none
        /// and the menu history is cleared first.
        /// </summary>
        internal bool PlaybackVodFilmFile(VOD.VodNode vnode, VOD.VodFilmFile file)
        {
            VOD.VodFilm film = vnode.Item as VOD.VodFilm;
            if (film == null)
                return false;
            // !!!!!!!!!!!!!!!! СМЕНА НОРМАЛЬНЫМ КАНАЛОМ ЧЕРЕЗ ОСТАЛЬНЫЕ ФУНКЦИИ
            if (!CPC.Customization.Manager.Current.IsUicFlag(CPC.Customization.BaseCustom.EUicFlag.NotClearHistoryForVOD))
            {
                OwnerAppWindow.IUIMainApi_SwitchMode(LeftSide.ELeftSideMode.None, ERightSideMode.NoneNone, new DialogPanels.DlgPanelInitParams());
                OwnerAppWindow.MenuHistory.Clear();
            }
            Channel ch = film.GetAsEngineChannel2(VOD.VodProcessor.CurrentSourceDeviceID, vnode, file);
            Node n = new Node(ch);
            return CPC.Engines.Main.SetCurrentChannel(new CPC.Engines.SetChannelParams(n, false) { bForceVodMode = true, VodNode = vnode }).IsGood;
        }

        /// <summary>
        /// Returns true once the clip is queued into the chosen record directory, and false for
        /// non-film nodes, for clips already in process, or when no directory comes back.
        /// </summary>
        public bool DownloadFilmFile(VOD.VodNode node, VOD.VodFilmFile file)
        {
            VOD.VodFilm film = node.Item as VOD.VodFilm;
            if (film == null)
                return false;

            // A clip that is already being downloaded is not queued again. The caption becomes
            // "film caption - file caption or format", or the film caption alone without a file.
            Channel ch = film.GetAsEngineChannel2(VOD.VodProcessor.CurrentSourceDeviceID, node, file);
            if (ExchangeHub.ClipsDownloadManager._m.IsClipAlreadyInProcess(ch, ""))
                return false;

            ((Channel0)ch).m_Caption = film.GetCaption();
            if (file != null)
                ((Channel0)ch).m_Caption += " - " + file.GetCaptionOrFormat();

            string dir = CPC.PlatformDepended.FileSystem.GetRecordDirectoryAndAsk();
            // A null directory ends the call before anything is queued.
            if (dir == null)
                return false;
            PclFolder froot = new NoPCLImp.PclFolderImp(dir);
            ExchangeHub.ClipsDownloadManager._m.DownloadClip(ch, "", _VodProcessor.GetDefaultExtForDownload(), froot);
            return true;
        }

        public bool DoBack()
        {
            return _VodProcessor.DoBack();
        }

        #endregion

        #region скроллинг
        /// <summary>
        /// The scrolling helpers pass the node lists straight to the processor's matching request
        /// methods and return its result.
        /// </summary>
        public bool DoRequestReceiveFilmsByIndexes(System.Collections.Generic.List<VOD.VodNode> nodes)
        {
            return _VodProcessor.RequestReceiveFilmsByIndexes(nodes);
        }

        public bool DoRequestReceiveFilmsByIndex(System.Collections.Generic.List<VOD.VodNode> nodes, int index)
        {
            return _VodProcessor.RequestReceiveFilmsByIndex(nodes, index);
        }
        #endregion

        /// <summary>
        /// Returns the processor's last genres, with an All entry put in front when neither the
        /// last genre in the path nor any listed genre is an All one; the result is null when there
        /// are no genres. For example, genres [Action, Drama] under a non-All path genre of level 2
        /// become [All(level 2), Action, Drama]. A list that already holds an All entry is returned
        /// as it is.
        /// </summary>
        public System.Collections.Generic.List<VOD.VodGenre2> GetGenresWithAllGenresIfNeed()
        {
            var g = VodProcessor.GetLastGenres();
            if (g == null || g.Count == 0)
                return null;
            var last = VodProcessor.GetLastGenreInPath();
            if (last.IsAll) return g;

            foreach (var f in g)
            {
                if (f.IsAll) return g;
            }

            // A new list is built, so the processor's own list stays unchanged.
            var ng = new System.Collections.Generic.List<VOD.VodGenre2>();
            ng.Add(VOD.VodGenre2.All2(last.Level));
            ng.AddRange(g);
            return ng;
        }
        
        /// <summary>
        /// Lets the user pick among the children of serial, one level at a time. A lone child is
        /// taken without a dialog, a film child is played or downloaded, and any other child
        /// repeats the process on its own children. A null or empty child list ends the call
        /// without doing anything.
        /// </summary>
        public void OnMenuForFilmSubItems(VOD.VodNode serial, bool forDownload)
        {
            if (serial.Childs == null || serial.Childs.Count == 0) return;
            if (serial.Childs.Count > 1)
            {
                System.Collections.Generic.List<string> l = new System.Collections.Generic.List<string>();
                int n = 1;
                foreach (var c in serial.Childs)
                {
                    string caption = c.GetCaption();
                    // An empty caption shows the child's 1-based position, so children captioned
                    // "" and "Pilot" are listed as "1" and "Pilot".
                    l.Add(string.IsNullOrEmpty(caption) ? n.ToString() : c.GetCaption());
                    ++n;
                }
                // The callback's index points into the same Childs list the captions were built
                // from, so that list must not change while the dialog is open.
                UIC.PlatformDepended.API.PlatformDialogs.ShowCustomListDlg(l, -1, null, (int index) =>
                {
                    VOD.VodFilm film = serial.Childs[index].Item as VOD.VodFilm;
                    if (film != null)
                        OpenFilmFromMenu(serial.Childs[index], forDownload);
                    else
                        OnMenuForFilmSubItems(serial.Childs[index], forDownload);
                }, false);
            }
            else if (serial.Childs[0].Item is VOD.VodFilm)
            {
                OpenFilmFromMenu(serial.Childs[0], forDownload);
            }
            else
            {
                OnMenuForFilmSubItems(serial.Childs[0], forDownload);
            }
        }

        /// <summary>
        /// Both paths get a null file, so DownloadFilmFile captions the download with the film
        /// caption alone.
        /// </summary>
        private void OpenFilmFromMenu(VOD.VodNode film, bool forDownload)
        {
            if (forDownload)
                DownloadFilmFile(film, null);
            else
                PlaybackVodFilmFile(film, null);
        }
        /// <summary>
        /// Tells OnItemClick whether to play or to download; Open is the default.
        /// </summary>
        public enum EOpenMode
        {
            Open,
            Download
        }
    }
}
