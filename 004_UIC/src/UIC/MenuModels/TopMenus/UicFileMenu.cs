/*
 * Builds the File top menu, choosing entries by platform. File and folder opening appear
 * everywhere except iOS, and open URL appears on every platform. Playlist saving is left out on
 * iOS and Android TV. Picture-in-picture and Exit appear only when the ProgTV menu is not in use.
 * DoSaveFileList exports the current channel list as M3U.
 */
using Downloader;

using AV_Tools.UnixJson.Types;

using static CPC.Loc;
using CPC.CrossPlace;

using UIC.AppWindows;
using UIC.Actions;
using UIC.Actions.Items;
using UIC.Actions.MenuHotKeysActions;
using UIC.LeftSide;
using UIC.Managers;
using UIC.PlatformDepended;
using static UIC.PlatformDepended.API;
using UIC.Helpers;
using UIC.OptionsElements;

using ExchangeHub;

using EPG;
using EPG.Data;

using ChList;
using ChList.Import;
using CPC.Helpers;

using CPC.Error;
using CPC.Trash;
using static CPC.Customization.GlobalCPC;

namespace UIC.MenuModels.TopMenus
{
    public class UicFileMenu
    {
        public virtual UicMenuItemList Create(AppWindow wnd)
        {
            UicMenuItemList list = new UicMenuItemList(wnd);

            if (!IsAnyIOSPlatform)
            {
                // Open file appears only where the OS dialog can pick multiple files.
                if (PlatformDialogs.IsOsOpenMultiFilesPossible())
                {
                    list.AddMenuHotkeyAction(Shortcuts.OpenFile);
                }
                list.AddProcItem(g.GetString("Local folder"), UIC.Managers.OpenFilesManager.OpenFolderWithDialog);
            }

            list.AddMenuHotkeyAction(Shortcuts.OpenURL);

            if (!IsAnyIOSPlatform && CpcPlatform != ECpcPlatform.ANDROID_TV)
            {
                list.AddSeparatorMark();
                System.Diagnostics.Debug.Assert(ChList.InfoFunctions.CanExportPlaylist(), "Errr");
                bool enableExport = M3uFormat.IsGoodForExportToM3u(ChList.ChannelList._m.GetCurrentTree());

                // Save playlist is enabled only when the current tree can be exported to M3U.
                list.AddProcItem(g.GetString("Save playlist"), DoSaveFileList).bEnabled = enableExport;
            }

            if (!ProgTVAppMenu.UseProgTVMenu)
            {
                if (CpcPlatform == ECpcPlatform.ANDROID_TV)
                {
                    // PiP appears only on Android TV with a PiP service that reports itself
                    // possible, and the window's state decides whether it is enabled.
                    if (OsPictureInPicture != null && OsPictureInPicture.IsPossible())
                    {
                        list.AddSeparatorMark();
                        list.AddActionItem(EAction.AndroidPiP).bEnabled = Actions.Items.AndroidPip.IsPossible(list.OwnerAppWindow);
                    }
                }

                list.AddSeparatorMark();
                list.AddActionItem(EAction.Exit);
            }

            return list;
        }

        public static void DoSaveFileList()
        {
            // Does nothing without a current tree. That tree is read before the dialog opens and
            // written to the chosen file name, which starts as playlist.m3u in the export path.
            var tree = ChannelList._m.GetCurrentTree();
            if (tree == null) return;
            PlatformDialogs.CreateFileDlg(Options.ExportPath, "playlist.m3u", (fname, stream_or_null, fileCaption) =>
            {
                M3uFormat.ExportToM3u(tree, fname);
            });
        }
    }
}
