/*
 * Reuses the installer download panel to fetch a fixed skins archive into the skin folder, and
 * replaces installation with unpacking the archive there.
 */
using System.Text;

using UIC.DialogPanels;
using UIC.UIElementModels;
using UIC.AppWindows;
using static CPC.Loc;
using CPC.Managers;
using System.IO;
using UIC.Helpers;
using ExchangeHub.AppUpdate;
using ExchangeHub;
using UIC.LeftSide;
using System.Threading.Tasks;
using static CPC.PlatformDepended;

namespace UIC.DialogPanels.UpdateDlgPanels
{
    class DownloadingSkinsDlgPanel : DownloadingInstallerDlgPanel
    {
        DlgPanelInitParams _Params;
        static string SKIN_FOLDER
        {
            get { return SkinManager.g_SkinFolder; }
        }

        public DownloadingSkinsDlgPanel(ContextParams p, DlgPanelInitParams pip)
            :base(p, pip, "https://files.meldatra.com/appres/ftv_skin/SkinsPack.zip", Path.Combine(SKIN_FOLDER, "SkinsPack.zip"))
        {


            _Params = pip;
        }

        public override string GetCaption()
        {
            return g.GetString("Downloading") + " " + "SkinsPack.zip";
        }

        public override string GetOKButtonCaptionOrNull()
        {
            // No OK button, so the base panel's web-site action is not offered.
            return NO_OK_BUTTON;
        }
        protected override void Install()
        {
            // Runs off the UI thread. The archive is deleted whether or not extraction worked, the
            // OK event fires only on success, and the owner is closed on the UI thread in both
            // cases.
            System.Threading.Tasks.Task.Run(() =>
                {
                    bool extracted = ExtractZip();
                    _FileName.DeleteFile();

                    if (extracted && _Params.PopupOKEvent != null)
                        _Params.PopupOKEvent();

                    Sync.UIRunAsync(() =>
                        {
                            if (_Params.PopupDoCloseOwner2 != null)
                                _Params.PopupDoCloseOwner2();
                        });
                }
            );
        }



        bool ExtractZip()
        {
            return Tools.MyFileFunctions.ExtractZip(_FileName.GetLongFileName(), SKIN_FOLDER);
        }
    }  
}
