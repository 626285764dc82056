/*
 * Keeps the VOD page's chosen source and its VodManager, restoring the source by caption from the
 * "VOD"/"SourceName" ini key and saving it again on each switch. Start closes all graphs,
 * subscribes to small-logo updates and starts the manager asynchronously; Closing or Stop removes
 * that subscription. OpenFilm sends a film to file playback, to playback by film id, or to a
 * details request, depending on what the film and the source offer.
 */
using System.Collections.Generic;

namespace ElmeVex.VideoPanels
{
    class VodPageManager
    {
        internal VOD.VodManager VodManager = null;
        internal List<VOD.IVodSource> Sources;
        internal VOD.IVodSource CurrentSource = null;
        private VOD.IVodUI _VodUI;
        private bool bClosingComplited = false;

        internal bool bNeedSetChannelOnStop = true;
        internal bool bRequestDetailsForSerChannelMode = false;

        public VodPageManager(List<VOD.IVodSource> sources, VOD.IVodUI vodUI)
        {
            _VodUI = vodUI;
            Sources = sources;
            
            string sSourceName = CPC.CpcEnginesOptions.Ini.ReadString("VOD", "SourceName", "");

            // Sources must be non-empty; the first source is used when no caption matches the
            // stored name.
            CurrentSource = Sources[0];
            foreach (var s in Sources)
            {
                if (s.IVodSource_GetCaption() == sSourceName)
                {
                    CurrentSource = s;
                    break;
                }
            }
            VodManager = new VOD.VodManager(CurrentSource, vodUI);
        }
        public bool Start()
        {
            bRequestDetailsForSerChannelMode = false;
            
            // Reset so that a Closing after this Start unsubscribes again.
            bClosingComplited = false;
            BaseEngine.Graph.CloseAllGraphs();
            
            ExchangeHub.LogosDownloader.OnUpdateVodSmallEvent += OnUpdateVodSmallLogoProc;
            return VodManager.AsyncStart();
        }
        void OnUpdateVodSmallLogoProc(ExchangeHub.LogosDownloader.VodLogoUpdateParams p)
        {
            // Updates whose Tag is not a VodFilm are ignored.
            VOD.VodFilm film = p.Tag as VOD.VodFilm;
            if (film != null)
                film.OnImageUpdate(p.File.GetLongFileName(), p.bError);
        }

        public void Closing()
        {
            // Closing runs its body once per Start; Stop also sets the flag and removes the logo
            // handler itself.
            if (bClosingComplited)
                return;
            bClosingComplited = true;

            ExchangeHub.LogosDownloader.OnUpdateVodSmallEvent -= OnUpdateVodSmallLogoProc;
            
        }
        public void Stop()
        {
            bClosingComplited = true;
            ExchangeHub.LogosDownloader.OnUpdateVodSmallEvent -= OnUpdateVodSmallLogoProc;
        }
        internal void OpenFilm(VOD.VodBaseItem baseItem)
        {
            if (baseItem is VOD.VodFilm)
            {
                VOD.VodFilm film = baseItem as VOD.VodFilm;
                // The first file of the first series is played only when both lists are non-empty.
                if (film.Series.Count > 0 && film.Series[0].Files.Count > 0)
                {
                    OpenFilm(film, film.Series[0].Files[0]);
                }
                else
                    if (CurrentSource.IVodSource_IsPossibleOpenByFilmID())
                    {
                        // Cleared whenever playback is started from this page, here or in the
                        // two-argument OpenFilm.
                        bNeedSetChannelOnStop = false;
                        ElmeVex.PEWrapper.Functions.DoVodFilm(film);
                    }
                    else
                    {
                        // Toggles between calls when the film has no files and cannot be opened by
                        // id: the first call requests details, the second only clears the flag,
                        // and the third requests again.
                        if (!bRequestDetailsForSerChannelMode)
                        {
                            bRequestDetailsForSerChannelMode = true;
                            CurrentSource.IVodSource_RequestDetails(film);
                        }
                        else
                        {
                            bRequestDetailsForSerChannelMode = false;
                        }
                    }
            }
        }
        internal void OpenFilm(VOD.VodFilm film, VOD.VodFilmFile file)
        {
            bNeedSetChannelOnStop = false;
            ElmeVex.PEWrapper.Functions.DoVodFilmFile(film, file);
        }

        internal void SwitchCurrentSource(VOD.IVodSource sr)
        {
            // Picking the current source does nothing, with no restart and no ini write.
            if (sr == CurrentSource)
                return;
            // The old manager is stopped before it is replaced. The caption is then saved, so the
            // constructor picks this source next time.
            VodManager.Stop();
            CurrentSource = sr;
            VodManager = new VOD.VodManager(CurrentSource, _VodUI);
            VodManager.AsyncStart();
            CPC.CpcEnginesOptions.Ini.WriteString("VOD", "SourceName", CurrentSource.IVodSource_GetCaption());
        }
    }
}
