/*
 * Builds the first-start setup panel. It offers a multi-window option, disabled when the main
 * window forces full screen on small screens, and a skin combo box. On Win32 platforms it adds a
 * data-folder field with buttons to restore the default or search for a ProgDVB folder. Closing
 * through the cancel button, captioned OK, later runs the Action passed in ObjectParam.
 */
using System;
using System.Threading.Tasks;
using UIC.UIElementModels;
using UIC.UIElementModels.ComboBox;
using UIC.UIElementModels.Folder;
using UIC.UIElementModels.CheckBox;
using Loc = CPC.Loc.g;


namespace UIC.DialogPanels.Other
{
	class PresetupOnFirstStartDlgPanel : BaseDlgPanel
	{
		SimplePath _AppDataPath;
		DlgPanelInitParams _DialogParams;

		public PresetupOnFirstStartDlgPanel(ContextParams cp, DlgPanelInitParams p) :
			base(cp)
		{
			_DialogParams = p;
			UIElementModelsViewCreator v = cp.Creator;

			MultiWindow ch = new MultiWindow(this);
			if (AppWindows.AppWindowsManager.MainWindow.DisplayState.bForceAllScreenOnSmallScreen)
				ch.SetEnabled(false);

			SkinComboBox e = new SkinComboBox(this);


			if (CPC.Customization.GlobalCPC.IsWin32WindowsCpcPlatform)
			{

				UIElementModelsViewCreator.Factory.CreateDivLiveView(Creator.RootGroup);

				string prefix = "";
				// For these two platforms the path field gets an example command line for a second
				// instance.
				if (CPC.Customization.GlobalCPC.CpcPlatform == CPC.Customization.ECpcPlatform.WP80_WS81_X86WinForms || CPC.Customization.GlobalCPC.CpcPlatform == CPC.Customization.ECpcPlatform.Win_X64WinForms)
				{
					prefix = "ProgTV.exe /data c:\\ProgTVinstance2";
				}

				// _AppDataPath exists only on Win32 platforms, and so do the buttons that call
				// TryToFindProgDVB and ToDefaultFolder.
				_AppDataPath = new SimplePath(this, "Folder", Tools.MyFolders.GetDataPath().GetPath(), "data", prefix);
				new ButtonModel(this, v.RootGroup, Loc.GetString("Default"), "",
					delegate(object o, EventArgs ev)
					{
						ToDefaultFolder();
					}
				, false, false);

				if (CPC.Customization.GlobalCPC.CpcPlatform == CPC.Customization.ECpcPlatform.WP80_WS81_X86WinForms || CPC.Customization.GlobalCPC.CpcPlatform == CPC.Customization.ECpcPlatform.Win_X64WinForms)
				{
					new ButtonModel(this, v.RootGroup, Loc.GetString("Try to find the ProgDVB folder"), "",
						delegate(object o, EventArgs ev)
						{
							TryToFindProgDVB();
						}
					, false, false);
				}
			}
		}

		public override bool OnCancel()
		{
			// след. функция должна стартовать после того как закроется диалог

			Task.Run(() =>
			{
				// Waits 20 ms on a pool thread before posting the callback to the UI thread.
				// ObjectParam must be an Action, or the cast throws there.
				System.Threading.Thread.Sleep(20);
				CPC.PlatformDepended.Sync.UIRunAsync(() => ((Action)_DialogParams.ObjectParam)());
			}
			);

			return true;
		}

		public override string GetCancelCaption()
		{
			return Loc.GetString("Button_OK");
		}

		public override string GetCaption()
		{
			return CPC.Customization.Manager.OriginalAppName;
		}

		void TryToFindProgDVB()
		{
			string s = CPC.PlatformDepended.FileSystem.TryFindProgDVBFolder();
			// An empty search result plays the error sound and leaves the field unchanged.
			if (string.IsNullOrEmpty(s))
				PlatformDepended.API.UiSounds.PlayError();
			else
				_AppDataPath.SetUIValue(s);
		}

		void ToDefaultFolder()
		{
			// Only sets the shown value of the field.
			_AppDataPath.SetUIValue(CPC.PlatformDepended.FileSystem.GetDefaultAppDataFolder().GetPath());
		}
	}
}
