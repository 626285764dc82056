/*
 * Replaces the inherited folder list with the platform's folder picker. The chosen path is kept in
 * _Folder, shown as is, and written on OK to the same m_AndroidMediaStoreRecordFolder setting the
 * base class uses.
 */
using CPC.Engines.Settings;
using static CPC.Loc;
using CPC.Customization;
using CPC.Engines.ProgEngine;
using BaseEngine;
using UIC.DialogPanels;
using static UIC.PlatformDepended.API;
using UIC.Managers;
using UIC.LeftSide;
using EApplyDialogResult = UIC.DialogPanels.EApplyDialogResult;

namespace UIC.UIElementModels.ComboBox
{
	internal class UwpMediaStoreRecordFolder : AndroidMediaStoreRecordFolder
	{
		/// <summary>
		/// Field initialisers run before the base constructor, so the overridden GetCaption already
		/// returns the saved path when the base constructor creates the view.
		/// </summary>
		protected string _Folder = EnginesSettings.Record.m_AndroidMediaStoreRecordFolder;

		public UwpMediaStoreRecordFolder(UIC.DialogPanels.BaseDlgPanel context)
			: base(context)
		{
		}

		#region IOnOK
		public override EApplyDialogResult OnOK()
		{
			// Compares the picked path with the stored one; the text in the view is not read.
			if (EnginesSettings.Record.m_AndroidMediaStoreRecordFolder != _Folder)
			{
				EnginesSettings.Record.m_AndroidMediaStoreRecordFolder = _Folder;
				return EApplyDialogResult.Changed;
			}
			return EApplyDialogResult.NoChanged;
		}
		#endregion


		protected override string GetCaption(RecordSettings s)
		{
			return _Folder;
		}
		public override void OnShowPopupDialog()
		{
			PlatformDialogs.SelectFolderDialogAsync(_Folder, new UIC.PlatformDepended.IPlatformDialogs.SelectFolderEventHandler(ShowPopupDialogResult));
		}
		private void ShowPopupDialogResult(string res)
		{
			// A null or empty result leaves the previous folder in place.
			if (!string.IsNullOrEmpty(res))
			{
				_Folder = res;
				// Refreshes the view so it shows the new path through the overridden GetCaption.
				UpdateValue();
			}
		}
	}
}
