/*
 * First-start setup page with a multi-window option, a skin choice and, on Win32 Windows
 * platforms, a data folder path. Buttons next to the path fill it from the default folder or a
 * folder search. The cancel button is captioned OK and runs the Action passed in the init
 * parameters on the UI thread.
 */
using BaseTypes;
using CPC;
using CPC.Loc;
using CPC.Customization;
using CPC.PlatformDepended;
using CPC.Settings;
using System;
using System.Threading;
using System.Threading.Tasks;
using Tools;
using UIC;
using UIC.AppWindows;
using UIC.UIElementModels;
using UIC.UIElementModels.CheckBox;
using UIC.UIElementModels.ComboBox;
using UIC.UIElementModels.Folder;
using static UIC.LeftMenuPages.LeftMenuPageModelContext;
using UIC.PlatformDepended.API;

namespace UIC.LeftMenuPages
{
	internal class PresetupOnFirstStartPage : LeftMenuPageModelContext
	{
		public PresetupOnFirstStartPage(ContextParams cp, MenuPanelInitParams p) : base(cp)
		{
            _DialogParams = p;
            UIElementModelsViewCreator cr = cp.Creator;
            MultiWindow _multiWindow = new MultiWindow(this);
            // The multi-window option stays visible but disabled when the main window forces the
            // whole screen on small screens.
            if (AppWindowsManager.MainWindow.DisplayState.bForceAllScreenOnSmallScreen)
            {
                _multiWindow.SetEnabled(false);
            }

			new SkinComboBox(this);

			if (GlobalCPC.IsWin32WindowsCpcPlatform)
			{
				UIElementModelsViewCreator.Factory.CreateDivLiveView(Creator.RootGroup);
                string lineSign = "";
				// On these two platforms an extra string is handed to the path control; elsewhere
				// it stays empty.
				if (GlobalCPC.CpcPlatform == CpcPlatform.WinAppX || GlobalCPC.CpcPlatform == CpcPlatform.Win10Tablet)
				{
					lineSign = "ProgTV.exe /data c:\\ProgTVinstance2";
				}
				this._AppDataPath = new SimplePath(this, "Folder", MyFolders.GetDataPath().GetPath(), "data", lineSign);
					
				// The buttons exist only in this branch, so _AppDataPath is never null when their
				// handlers run; they change only the value shown in the path control.
				new ButtonModel(this, cr.RootGroup, g.GetString("Default"), "", new EventHandler((o, ev) => this.ToDefaultFolder()), false, false);
				if (GlobalCPC.CpcPlatform == CpcPlatform.WinAppX || GlobalCPC.CpcPlatform == CpcPlatform.Win10Tablet)
				{
					new ButtonModel(this, cr.RootGroup, g.GetString("Try to find the MeldaTra folder"), "", new EventHandler((o, ev) => this.TryToFindMeldaTra()), false, false);
				}
			}
		}

		public override bool OnCancel()
		{
			// The Action runs after a 20 ms pause on a worker and then on the UI thread, so it
			// runs after OnCancel has returned true; ObjectParam must be an Action, or the cast
			// throws at that point.
			Task.Run(delegate()
			{
				Thread.Sleep(20);
				Sync.UIRunAsync(delegate()
				{
					((Action)this._DialogParams.ObjectParam)();
				});
			});
			return true;
		}

		public override string GetCancelCaption()
		{
			return g.GetString("Button_OK");
		}

		public override string GetCaption()
		{
			return CPC.Customization.Manager.OrigenalAppName;
		}

		private void TryToFindMeldaTra()
		{
			string str = FileSystem.TryFindMeldaTraFolder();
			// A null or empty result plays the error sound and leaves the shown path unchanged.
			if (string.IsNullOrEmpty(str))
			{
				UiSounds.PlayError();
				return;
			}
			this._AppDataPath.SetUIValue(str);
		}

		private void ToDefaultFolder()
		{
			this._AppDataPath.SetUIValue(FileSystem.GetDefaultAppDataFolder().GetPath());
		}

		private SimplePath _AppDataPath;

		private MenuPanelInitParams _DialogParams;
	}
}
