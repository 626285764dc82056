/*
 * First-start setup panel with a multi-window checkbox, a skin combo box and, on Win32 platforms,
 * a data folder path field with a Default button, plus a folder search button on two of those
 * platforms. Closing the panel runs the Action carried in the init parameters on the UI thread
 * after OnCancel has returned.
 */
using System;
using System.Text;
using UIC.UIElementModels;
using CPC.Customization;
using UIC.AppWindows;

using CPC.PlatformDepended;
using UIC.UIElementModels.Folder;

namespace UIC.DialogPanels.Other
{
    class PresetupOnFirstStartDlgPanel : BaseDlgPanel
    {
        SimplePath _AppDataPath;
        DlgPanelInitParams _DialogParams;
        
        public PresetupOnFirstStartDlgPanel(BaseDlgPanel.ContextParams cp, DlgPanelInitParams p)
            : base(cp)
        {
            _DialogParams = p;

            var c = cp.Creator;

            UIC.UIElementModels.CheckBox.MultiWindow cbMul = new UIC.UIElementModels.CheckBox.MultiWindow(this);

            // The multi-window choice is locked when the display forces all-screen mode on a small
            // screen.
            if (AppWindowsManager.MainWindow.DisplayState.bForceAllScreenOnSmallScreen)
            {
                cbMul.SetEnabled(false);
            }

            UIC.UIElementModels.ComboBox.SkinComboBox cbskin = new UIC.UIElementModels.ComboBox.SkinComboBox(this);

            if (GlobalCPC.IsWin32WindowsCpcPlatform)
            {
                UIC.UIElementModels.UIElementModelsViewCreator.Factory.CreateDivLiveView(this.Creator.RootGroup);

                // The extra hint text given to the path field is set only for the two platforms
                // below and stays empty elsewhere.
                string additional = "";
                if (GlobalCPC.CpcPlatform == GlobalCPC.ECPCPlatform.Win32OpenSource || GlobalCPC.CpcPlatform == GlobalCPC.ECPCPlatform.WinRivaTvDVB)
                {
                    additional = "ProgTV.exe /data c:\\ProgTVinstance2";
                }

                _AppDataPath = new SimplePath(this, "Folder", Tools.MyFolders.GetDataPath().GetPath(), "data", additional);

                new ButtonModel(this, c.RootGroup, CPC.Loc.g.GetString("Default"), "", (sender, ev) =>
                {
                    ToDefaultFolder();

                }, false, false);
                
                if (GlobalCPC.CpcPlatform == GlobalCPC.ECPCPlatform.Win32OpenSource || GlobalCPC.CpcPlatform == GlobalCPC.ECPCPlatform.WinRivaTvDVB)
                {
                    new ButtonModel(this, c.RootGroup, CPC.Loc.g.GetString("Try to find the MeldaTra folder"), "", (sender, ev) =>
                        {
                            TryToFindMeldaTra();
                        }, false, false);
                }	
            }
        }

        /// <summary>
        /// A background task waits 20 ms and then posts the action to the UI thread, so it runs
        /// after this method has returned true. ObjectParam must hold an Action; otherwise the cast
        /// yields null and Invoke throws NullReferenceException on the UI thread.
        /// </summary>
        public override bool OnCancel()
        {
            System.Threading.Tasks.Task.Run(() =>
            {
                System.Threading.Thread.Sleep(20);

                CPC.PlatformDepended.Sync.UIRunAsync(() =>
                    {
                        (_DialogParams.ObjectParam as System.Action).Invoke();
                    });
            });

            return true;
        }

        public override string GetCancelCaption()
        {
            return CPC.Loc.g.GetString("Button_OK");
        }

        public override string GetCaption()
        {
            return CPC.Customization.Manager.OrigenalAppName;
        }

        /// <summary>
        /// A null or empty search result plays the error sound and leaves the path field unchanged.
        /// </summary>
        void TryToFindMeldaTra()
        {
            var res = FileSystem.TryFindMeldaTraFolder();

            if (string.IsNullOrEmpty(res))
            {
                UIC.PlatformDepended.API.UiSounds.PlayError();
                return;
            }

            _AppDataPath.SetUIValue(res);
        }

        /// <summary>
        /// Puts the default data folder path into the field's UI value.
        /// </summary>
        void ToDefaultFolder()
        {
            _AppDataPath.SetUIValue(FileSystem.GetDefaultAppDataFolder().GetPath());
        }
    }
}
