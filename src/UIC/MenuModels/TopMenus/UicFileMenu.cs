/*
 * Builds the File menu for the current platform. Non-iOS platforms get open-file (when the OS
 * multi-file dialog is possible) and local-folder items, open URL is always present, and desktop
 * platforms, meaning neither iOS nor Android, get Save playlist. Android picture-in-picture and
 * Exit are added only when the ProgTV menu is not used. DoSaveFileList exports the current channel
 * tree as M3U through a save dialog.
 */
using ChList;
using static CPC.PlatformDepended;
using UIC.AppWindows;
using UIC.LeftSide;
using UIC.Managers;
using UIC.MenuModels.ChListMenuSubs;
using UIC.MenuModels.PopupContextMenus;
using UIC.RightSide;

namespace UIC.MenuModels.TopMenus
{
	public class UicFileMenu
	{
		public virtual UicMenuItemList Create(AppWindow wnd)
		{
			var list = new UicMenuItemList(wnd);

			if (!CPC.Customization.GlobalCPC.IsAnyIOSPlatform)
			{
				if (PlatformDepended.API.PlatformDialogs.IsOsOpenMultiFilesPossible())
				{
					list.AddMenuHotkeyAction(Actions.MenuHotKeysActions.Shortcuts.OpenFile);
				}

				list.AddProcItem(CPC.Loc.g.GetString("Local folder"),
								 OpenFilesManager.OpenFolderWithDialog);
			}

			list.AddMenuHotkeyAction(Actions.MenuHotKeysActions.Shortcuts.OpenURL);

			if ((!CPC.Customization.GlobalCPC.IsAnyIOSPlatform) && 
				!(CPC.Customization.GlobalCPC.CpcPlatform == CPC.Customization.ECpcPlatform.Android))
			{
				list.AddSeparatorMark();
				// Save playlist is disabled when the current tree is unsuitable for M3U export.
				bool isenabled = ChList.Import.M3uFormat.IsGoodForExportToM3u(ChList.ChannelList._m.GetCurrentTree());
				list.AddProcItem(CPC.Loc.g.GetString("Save playlist"), DoSaveFileList).bEnabled = isenabled;
			}

			if (!MenuModels.TopMenus.ProgTVAppMenu.UseProgTVMenu)
			{
				if (CPC.Customization.GlobalCPC.CpcPlatform == CPC.Customization.ECpcPlatform.Android && 
					PlatformDepended.API.OsPictureInPicture != null && 
					PlatformDepended.API.OsPictureInPicture.IsPossible())
				{
					list.AddSeparatorMark();
					
					// PiP appears only when the OS PiP service exists and is possible, and is
					// enabled per window.
					list.AddActionItem(Actions.EAction.AndroidPiP).bEnabled =
						Actions.Items.AndroidPip.IsPossible(list.OwnerAppWindow);
					
				}

				list.AddSeparatorMark();
				list.AddActionItem(Actions.EAction.Exit);
			}
			return list;
		}
		
		public static void DoSaveFileList()
		{
			ChannelTree tree = ChList.ChannelList._m.GetCurrentTree();
			// Without a current tree no dialog opens; the tree captured here is what the dialog
			// callback exports.
			if (tree == null) return;
			
			PlatformDepended.API.PlatformDialogs.CreateFileDlg(Options.ExportPath, "playlist.m3u", (fname, streamOrNull, fileCaption) =>
				{
					// Only the chosen file name is used; the stream and caption arguments are
					// ignored.
					ChList.Import.M3uFormat.ExportToM3u(tree, fname);
				});
		}


	}
}
