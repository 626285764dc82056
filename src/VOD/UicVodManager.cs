/*
 * Holds a process-wide singleton, _m, that owns the VOD processor and turns user actions on
 * VodNode items into processor calls, playback or downloads. A page calls StartUsing when its
 * panel is created. This creates the manager on first use, connects the page as the processor's UI
 * owner and subscribes to logo download events. StopUsing disconnects the UI and unsubscribes, but
 * keeps the processor. OnLeftMenuMode stops the processor and drops the singleton once the user
 * leaves both VOD modes. Playback switches the engine channel, downloads go to
 * ClipsDownloadManager, and items with several files open a selection dialog.
 */
using System.Collections.Generic;
using BaseTypes;
using ChList;
using CPC;
using CPC.Customization;
using CPC.Loc;
using CPC.PlatformDepended;
using ExchangeHub;
using NoPCL;
using NoPCLImp;
using UIC;
using UIC.AppWindows;
using UIC.PlatformDepended.API;
using UIC.PopupDialogs;

//////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////

namespace VOD
{
    public class UicVodManager
    {
        /// <summary>
        /// Null before the first StartUsing and after OnLeftMenuMode tears it down. Several callers
        /// use it without a null check.
        /// </summary>
        public static UicVodManager _m;

        public static void StartUsing(VodProcessor.IVodProcessorUIOwner ui)
        {
            // The first StartUsing creates the manager; later calls reuse it with its processor
            // and state.
            if (_m == null)
                _m = new UicVodManager();
            _m._VodProcessor.ConnectUI(ui);
            _m.Start();
        }

        //////////////////////////////////////////////////////////////////////
        public static void StopUsing()
        {
            if (_m != null)
            {
                // The UI is detached first, so the processor stops calling into the page that is
                // closing.
                _m._VodProcessor.ConnectUI(null);
                _m.StopOnlyUicPart();
            }
        }

        public static void OnLeftMenuMode(ELeftPanelMode m)
        {
            // The manager survives switches between the list and the info page. Any other mode
            // stops the processor, unless the customization flag says to keep it.
            if (_m != null)
                if (m != ELeftPanelMode.VOD && m != ELeftPanelMode.VODInfo)
                    if (!CPC.Customization.Manager.Current.IsUicFlag(CPC.Customization.BaseCustom.EUicFlag.NotDestroyVodProcessorWhenCloseVodUI))
                    {
                        _m._VodProcessor.Stop();
                        _m = null;
                    }
        }

        //////////////////////////////////////////////////////////////////////
        public IVodProcessor VodProcessor { get { return this._VodProcessor; } }
        /// <summary>
        /// Always the main window, whichever window started the action.
        /// </summary>
        AppWindow OwnerAppWindow { get { return AppWindowsManager.MainWindow; } }

        VodProcessor _VodProcessor;
        public UicVodManager()
        {
            this._VodProcessor = new VodProcessor();
        }

        //////////////////////////////////////////////////////////////////////
        public bool bOnlineSearchMode { get { return (VodProcessor.GetSourceFlags() & Requests.Source.ESourceFlagsEx.Search) == Requests.Source.ESourceFlagsEx.Search; } }

        //////////////////////////////////////////////////////////////////////
        static public bool RequestNextOrPrevItem(VodNode findNode, bool next, out VodNode nextVodItem)
        {
            // Uses the live processor when the manager exists and otherwise falls back to the
            // cache. nextVodItem is set either way, but the result is true only when an item was
            // found and it has FullData.
            DeviceID deviceID;
            if (_m != null)
            {
                deviceID = VOD.VodProcessor.CurrentSourceDeviceID;
                nextVodItem = _m._VodProcessor.RequestNextOrPrevItem(findNode, next);
            }
            else
            {
                nextVodItem = VodCache._m.RequestNextOrPrevItem(findNode, next, out deviceID);
            }


            return nextVodItem != null && (nextVodItem.Item.PresentFlags & PresentFlags.FullData) > 0;
        }

        //////////////////////////////////////////////////////////////////////
        public bool Start()
        {
            // Subscribes the image and channel-logo events; StopOnlyUicPart removes them.
            ExchangeHub.LogosDownloader.OnUpdateVodSmallEvent += new ExchangeHub.LogosDownloader.OnUpdateVodSmallLogoHandler(OnUpdateVodSmallLogoProc);
            ExchangeHub.LogosDownloader.OnUpdateVodLargeEvent += new ExchangeHub.LogosDownloader.OnUpdateVodLargeLogoHandler(OnUpdateVodLargeEvent);
            ExchangeHub.LogosDownloader.OnUpdateChLogoEvent += new ExchangeHub.LogosDownloader.OnUpdateChLogoHandler(LogosDownloader_OnUpdateChLogoEvent);
            return true;
        }

        //////////////////////////////////////////////////////////////////////
        void StopOnlyUicPart()
        {
            // Removing a newly built delegate works because delegates compare equal when they have
            // the same target and method.
            ExchangeHub.LogosDownloader.OnUpdateVodSmallEvent -= new ExchangeHub.LogosDownloader.OnUpdateVodSmallLogoHandler(OnUpdateVodSmallLogoProc);
            ExchangeHub.LogosDownloader.OnUpdateVodLargeEvent -= new ExchangeHub.LogosDownloader.OnUpdateVodLargeLogoHandler(OnUpdateVodLargeEvent);
            ExchangeHub.LogosDownloader.OnUpdateChLogoEvent -= new ExchangeHub.LogosDownloader.OnUpdateChLogoHandler(LogosDownloader_OnUpdateChLogoEvent);
        }

        //////////////////////////////////////////////////////////////////////
        private void OnUpdateVodSmallLogoProc(ExchangeHub.LogosDownloader.VodLogoUpdateParams p)
        {
            // The Tag carries the object that asked for the image; updates whose Tag is not an
            // image receiver are dropped.
            IVodeBaseItemImageReceiver r = p.Tag as IVodeBaseItemImageReceiver;
            if (r != null)
                r.OnAsyncImageUpdate(p.File.GetLongFileName(), p.bError);
        }
        //////////////////////////////////////////////////////////////////////
        private void OnUpdateVodLargeEvent(LogosDownloader.VodLogoUpdateParams p)
        {
            IVodeBaseItemImageReceiver r = p.Tag as IVodeBaseItemImageReceiver;
            if (r != null)
                r.OnAsyncImageUpdate(p.File.GetLongFileName(), p.bError);
        }
        //////////////////////////////////////////////////////////////////////
        void LogosDownloader_OnUpdateChLogoEvent(ChannelID id, object tag, string fnameOrNull)
        {

        }

        //////////////////////////////////////////////////////////////////////
        public bool OpenVodInfo(VodNode item)
        {
            // Returns false only when the node has no film info. With data ready, it stops current
            // downloads and switches to the info mode with the node as ObjectParam. Otherwise it
            // requests details tagged OpenIndo, and the list page calls OpenVodInfo again once
            // they arrive.
            if (item.FilmInfo_Get() != null)
            {
                if (item.IsDataReady())
                {
                    _m.VodProcessor.StopCurrentDownloadProcess();
                    MenuPanelInitParams nextParams = new MenuPanelInitParams();
                    nextParams.ObjectParam = item;
                    OwnerAppWindow.IUIMainApi_SwitchMode(ELeftPanelMode.VODInfo, EVideoPanelMode.NoneNone, nextParams);//select item 
                }
                else
                {
                    _VodProcessor.RequestDetails(item, ERequestDetailsTag.OpenIndo);
                }
                return true;
            }
            else return false;
        }

        //////////////////////////////////////////////////////////////////////
        public enum EOpenMode
        {
            Open,
            Download
        }

        //////////////////////////////////////////////////////////////////////
        public bool OnItemClick(VodNode item, EOpenMode eOpenMode = EOpenMode.Open)
        {
            // Decision order for films: missing data leads to a details request tagged FilmDoItem.
            // Opening from a local direct-stream source plays SingleFile. More than one child film
            // leads to a selection dialog. Otherwise the film is played or downloaded. For
            // example, a ready film with 3 child films opened from a source without
            // LocalDirectStreams shows the dialog.
            VodFilm filmKit = item.Item as VodFilm;
            if (filmKit != null)
            {
                // Records the node as the current path unless VOD is configured as a single level.
                if (!CPC.Customization.Manager.Current.IsUicFlag(BaseCustom.EUicFlag.SingleLevelVOD))
                    _VodProcessor.ApplyCurrentPath(item);

                if (item.IsDataReady())
                {
                    if (eOpenMode != EOpenMode.Download && (VodProcessor.GetSourceFlags() & Requests.Source.ESourceFlagsEx.LocalDirectStreams) == Requests.Source.ESourceFlagsEx.LocalDirectStreams)
                        return PlaybackVodFilmFile(item, filmKit.SingleFile);
                    else
                    {
                        if (item.GetChildFilmCount() > 1)
                        {
                            OnMenuForFilmSubItems(item, eOpenMode == EOpenMode.Download);
                            return true;
                        }
                        else
                        {
                            if (eOpenMode == EOpenMode.Download)
                                return DownloadFilmFile(item, filmKit.SingleFile);
                            else
                                return PlaybackVodFilmFile(item, filmKit.SingleFile);
                        }
                    }
                }
                else
                    return _VodProcessor.RequestDetails(item, ERequestDetailsTag.FilmDoItem);//after load data - click once again process will be done
            }

            // Channel-list entries switch the engine to that channel in VOD mode; entries that are
            // not channels return false.
            if (item.Item is VOD.VodSources.VodChListFilm)
            {
                Node node = (item.Item as VOD.VodSources.VodChListFilm)._Node;
                if (node.Type == Node.EType.Channel)
                {
                    CPC.Engines.Main.SetCurrentChannel(new CPC.Engines.SetChannelParams(node, false) { bForceVodMode = true });
                    return true;
                }
            }
            else
            {
                // Genre folders go through the parental check; every other item is passed to the
                // processor's DoItem.
                if (item.Item is VodGenreFolder2)
                {
                    return CheckParentControlAndOpen(item);
                }
                return _VodProcessor.DoItem(item);
            }

            return false;
        }

        //////////////////////////////////////////////////////////////////////
        private bool CheckParentControlAndOpen(VodNode item)
        {
            // Only an adult genre with parental control requested shows the dialog. In that case
            // DoItem runs from the OK callback, and true means the dialog was shown, not that the
            // folder opened.
            if (!(item.Item as VodGenreFolder2).Genre.IsAdultFlagOrCaption || !ChList.ChListOptions.g_ParentControl.IsParentControlRequested())
                return _VodProcessor.DoItem(item);
            DialogParams dlgParams = new DialogParams(AppWindowsManager.DefaultDialogWindow) { OKEvent = () => { _VodProcessor.DoItem(item); } };
            PlatformDialogs.PopupBaseUIElemetsDlg(EUIElementsDialogID.ParentControl, dlgParams);
            return true;
        }

        //////////////////////////////////////////////////////////////////////
        internal bool PlaybackVodFilmFile(VodNode vnode, VodFilmFile file)
        {
            VodFilm film = vnode.Item as VodFilm;
            if (film == null)
                return false;
            // Unless the customization flag says otherwise, playback closes the left panel and
            // clears menu history, so Back does not return into the catalogue.
            if (!CPC.Customization.Manager.Current.IsUicFlag(BaseCustom.EUicFlag.NotClearHistoryForVOD))
            {
                OwnerAppWindow.IUIMainApi_SwitchMode(ELeftPanelMode.None, EVideoPanelMode.NoneNone, new MenuPanelInitParams());
                OwnerAppWindow.MenuHistory.Clear();
            }

            // Builds an engine channel from the film for the current source device. The node is
            // attached so the player can find its neighbours, and the result reports whether the
            // switch succeeded.
            return CPC.Engines.Main.SetCurrentChannel(new CPC.Engines.SetChannelParams(new Node(film.GetAsEngineChannel2(VOD.VodProcessor.CurrentSourceDeviceID, vnode, file)), false) { bForceVodMode = true, VodNode = vnode }).IsGood;
        }
        //////////////////////////////////////////////////////////////////////
        public bool DownloadFilmFile(VodNode node, VodFilmFile file)
        {
            VodFilm film = node.Item as VodFilm;
            if (film == null)
                return false;
            Channel channel = film.GetAsEngineChannel2(VOD.VodProcessor.CurrentSourceDeviceID, node, file);
            // Returns false when the same clip is already downloading, so no duplicate is started.
            if (ExchangeHub.ClipsDownloadManager._m.IsClipAleadyInProcess(channel, ""))
                return false;
            // The caption gets the file's caption or format appended: film "A" with file "B"
            // becomes "A - B". With a null file it stays "A".
            channel.m_Caption = film.GetCaption();
            if (file != null)
                channel.m_Caption += " - " + file.GetCaptionOrFormat();

            // Asks the user for a folder; null means the choice was cancelled and nothing is
            // downloaded.
            string path = FileSystem.GetRecordDirectoryAndAsk();
            if (path == null)
                return false;

            var pathFolder = new PclFolderImp(path);
            ExchangeHub.ClipsDownloadManager._m.DownloadClip(channel, "", _VodProcessor.GetDefaultExtForDownload(), pathFolder);
            return true;
        }
        //////////////////////////////////////////////////////////////////////
        public bool DoBack()
        {
            return this._VodProcessor.DoBack();
        }
        //////////////////////////////////////////////////////////////////////
        public bool DoRequestReceiveFilmsByIndexes(System.Collections.Generic.List<VodNode> nodes)
        {
            return this._VodProcessor.RequestReceiveFilmsByIndexes(nodes);
        }
        //////////////////////////////////////////////////////////////////////
        public List<VodGenre2> GetGenresWithAllGenresIfNeed()
        {
            // Returns null when the processor has no genres. The list comes back unchanged when
            // the current genre is All or the list already contains All. Otherwise a new list
            // starts with All: [Drama, Comedy] becomes [All, Drama, Comedy], and the processor's
            // own list is left untouched.
            List<VodGenre2> original = this._VodProcessor.GetGenres();
            if (original == null || original.Count == 0)
                return null;
            if (this._VodProcessor.GetCurrentGenre().IsAll)
                return original;
            foreach (VodGenre2 g in original)
                if (g.IsAll)
                    return original;
            List<VodGenre2> newList = new List<VodGenre2>() { VodGenre2.All() };
            newList.AddRange(original);
            return newList;
        }
        //////////////////////////////////////////////////////////////////////
        public void OnMenuForFilmSubItems(VodNode serial, bool forDownload)
        {
            // Walks down a serial. A single child is entered without a dialog, films are opened,
            // and folders recurse until a film is reached.
            if (serial.Childs == null || serial.Childs.Count == 0)
                return;
            if (serial.Childs.Count > 1)
            {
                //show selection
                List<string> items = new List<string>();
                int i = 1;
                foreach (VodNode item in serial.Childs)
                {
                    // Children without a caption are listed by their 1-based position, so an
                    // unnamed third child shows as "3".
                    string si = item.GetCaption();
                    if (string.IsNullOrEmpty(si))
                        si = i.ToString();
                    items.Add(si);
                    i++;
                }
                // The chosen index addresses Childs directly, so the dialog order must match
                // Childs.
                PlatformDialogs.ShowCustomListDlg(items, -1, null, (int index) => {
                    if (serial.Childs[index].Item is VodFilm)
                        OpenFilmFromMenu(serial.Childs[index], forDownload);
                    else OnMenuForFilmSubItems(serial.Childs[index], forDownload);
                }, false);
            }
            else if (serial.Childs[0].Item is VodFilm)
                OpenFilmFromMenu(serial.Childs[0], forDownload);
            else
                OnMenuForFilmSubItems(serial.Childs[0], forDownload);
        }
        //////////////////////////////////////////////////////////////////////
        void OpenFilmFromMenu(VodNode film, bool forDownload)
        {
            // Passes a null file, leaving the choice of file to the playback or download path and
            // adding no file suffix to a download caption.
            if (forDownload)
                DownloadFilmFile(film, null);
            else
                PlaybackVodFilmFile(film, null);
        }
    }
}
