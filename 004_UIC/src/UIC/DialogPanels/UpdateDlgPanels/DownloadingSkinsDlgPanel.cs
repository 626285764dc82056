/*
 * Downloads the skins pack archive into the skin folder using the installer download panel.
 * Instead of installing, it extracts the archive into that folder, deletes the archive and fires
 * the caller's callbacks. The URL and local path are fixed and passed to the base constructor,
 * which starts the download immediately.
 */
using System;
using System.Text;
using ExchangeHub;
using CPC;
using CPC.Loc;
using UIC.AppWindows;
using UIC.DialogPanels.TVSourcesDlgPanels.Helpers;
using UIC.LeftSide;
using UIC.UIElementModels;
using Providers;
using UIC.Helpers;
using UIC.People;
using UIC.PopupDialogs;
using UIC.ProvidersHelpers;
using System.Threading.Tasks;
using UIC.PlatformDepended;
using UIC.RightSide;
using System.IO;
using Tools;
using CPC.Managers;
using Channels.DB;
using Channels;
using CPC.Engines;


namespace UIC.DialogPanels.UpdateDlgPanels
{
    class DownloadingSkinsDlgPanel : DownloadingInstallerDlgPanel 
    {
        DlgPanelInitParams _Params;
        /// <summary>
        /// The folder is read from SkinManager on every access, so the target follows its current
        /// value.
        /// </summary>
        private static string SKIN_FOLDER { get { return SkinManager.g_SkinFolder; } }
        public DownloadingSkinsDlgPanel(ContextParams p, DlgPanelInitParams pip)
            : base(p, 
            pip, 
            "https://files.example/appres/ftv_skin/SkinsPack.zip",
            System.IO.Path.Combine(SKIN_FOLDER, "SkinsPack.zip"))
        {
            _Params = pip;
        }
        public override string GetCaption()
        {
            return g.GetString("Downloading") + " SkinsPack.zip";
        }
        public override string GetOKButtonCaptionOrNull()
        {
            // With no OK button, the base panel's website action is not offered.
            return NO_OK_BUTTON;
        }
        protected override void Install()
        {
            // Extraction, deletion and PopupOKEvent all run on a separate task. PopupDoCloseOnwer2
            // is posted to the UI thread after them.
            System.Threading.Tasks.Task.Run(new System.Action(()=>
                {
                    ExtractZip();
                    _FileName.DeleteFile();

                    if(_Params.PopupOKEvent!=null)
                    {
                        _Params.PopupOKEvent();
                    }

                    CPC.PlatformDepended.Sync.UIRunAsync(()=>
                    {
                        if (_Params.PopupDoCloseOnwer2 != null)
                        {
                            _Params.PopupDoCloseOnwer2();
                        }
                    });
                }));
        }
        private bool ExtractZip()
        {
            return MyFileFunctions.ExtractZip(_FileName.GetLongFileName(), SKIN_FOLDER);

        }
    }
}
