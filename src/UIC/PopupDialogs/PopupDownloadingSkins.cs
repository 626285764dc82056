/*
 * Reuses the installer download popup to fetch a fixed skins archive into the skin folder and
 * unpack it there instead of running an installer. The constructor replaces the URL and target
 * file chosen by the base constructor and keeps the caller's OK callback. Install extracts the
 * archive on a background task, deletes it, raises the callback only when extraction succeeded and
 * then closes the popup on the UI thread.
 */
using CPC.Managers;
using NoPCL;
using System.Threading.Tasks;

namespace UIC.PopupDialogs
{
    internal class PopupDownloadingSkins : PopupDownloadingInstaller
    {
        public PopupDownloadingSkins(DialogParams p)
            : base(p)
        {
            _Url = "https://files.skins.example/appres/ftv_skin/SkinsPack.zip";
            // Kept for Install, which calls it only after a successful extraction.
            _OKEvent = p.OKEvent;

            // Overrides the file the base constructor derived from its own URL, so the archive
            // lands directly in the skin folder.
            _FileName = new NoPCLImp.PclFolderImp(SKIN_FOLDER)
                .OpenFileInfo("SkinsPack.zip");
        }
        public override string GetCaption()
        {
            return CPC.Loc.g.GetString("Downloading") + " SkinsPack.zip";
        }

        public override string GetOKButtonCaptionOrNull()
        {
            // No OK button is shown, so the base behaviour of opening the website is not offered
            // here.
            return NO_OK_BUTTON;
        }


        public override void InitElements(UIElementModels.MyBundle state,
            UIElementModels.UIElementModelsViewCreator cr,
            IPopupLeftSideBasePageOwner owner)
        {
            base.InitElements(state, cr, owner);
        }
        static string SKIN_FOLDER
        {
            get
            {
                return CPC.Managers.SkinManager.g_SkinFolder;
            }
        }

        SimpleEventHandler _OKEvent;
        protected override void Install()
        {
            Task.Run(() =>
            {
                bool extracted = ExtractZip();
                // The archive is deleted whether or not extraction succeeded.
                _FileName.DeleteFile();
                if (extracted && _OKEvent != null)
                {
                    _OKEvent();
                }
                // Closing is posted to the UI thread because this code runs on a thread-pool task.
                CPC.PlatformDepended.Sync.UIRunAsync(_PopupOwner.IPopupLeftSideBasePageOwner_Close);
            });


        }
        bool ExtractZip()
        {
            return Tools.MyFileFunctions.ExtractZip(_FileName.GetLongFileName(), SKIN_FOLDER);
        }
    }

}
