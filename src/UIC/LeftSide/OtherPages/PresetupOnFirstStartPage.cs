/*
 * First-start setup page offering the window mode option and a skin choice, plus, on Win32
 * platforms, a data folder editor with buttons to reset it to the default or to search for an
 * existing folder. Closing through the cancel button, captioned OK, runs the action supplied in
 * the init params' ObjectParam slightly later on the UI thread.
 */
using CPC;
using Tools;
using System.Threading.Tasks;
using UIC.AppWindows;
using UIC.UIElementModels;
using UIC.UIElementModels.CheckBox;
using UIC.UIElementModels.ComboBox;
using UIC.UIElementModels.EditBox;
using UIC.UIElementModels.Folder;
using UIC.UIElementModels.ImageButton;
using UIC.PlatformDepended;
using UIC.PlatformDepended.API;

namespace UIC.LeftSide.OtherPages
{
    class PresetupOnFirstStartPage : LeftSideBasePage
    {
        SimplePath _AppDataPath;
        LeftSideInitParams _DialogParams;

        public PresetupOnFirstStartPage(ContextParams cp, LeftSideInitParams p)
            : base(cp)
        {
            _DialogParams = p;
			UIElementModelsViewCreator Creator = cp.Creator;

            // The window mode option is disabled when the main window is forced to full screen on
            // small screens.
            MultiWindow mm = new MultiWindow(this);
            if (AppWindowsManager.MainWindow.DisplayState.bForceAllScreenOnSmallScreen)
            {
                mm.SetEnabled(false);
            }
            
            new UIC.UIElementModels.ComboBox.SkinComboBox( this );

            if ( GlobalCPC.IsWin32WindowsCpcPlatform )
            {
                UIElementModelsViewCreator.Factory.CreateDivLiveView(this.Creator.RootGroup);

                // The folder hint is an example command line with a /data switch on WinForms and
                // WPF .NET 4.5, and empty on the other Win32 platforms.
                string cmnd = "";
                if ( GlobalCPC.CpcPlatform == EKnowedCPCPlatformDescriptors.Net20_WinForms || 
                    GlobalCPC.CpcPlatform == EKnowedCPCPlatformDescriptors.WPF_XAML4_Net45 )
                {
                    cmnd = "ProgTV.exe /data c:\\ProgTVinstance2";
                }
                this._AppDataPath = new SimplePath( this, "Folder", MyFolders.GetDataPath().GetPath(), "data", cmnd );
                new ButtonModel(this, Creator.RootGroup, Loc.g.GetString("Default"), "", delegate (object o, System.EventArgs ev)
                {
                    ToDefaultFolder();
                }, false, false);

                if (GlobalCPC.CpcPlatform == EKnowedCPCPlatformDescriptors.Net20_WinForms || GlobalCPC.CpcPlatform == EKnowedCPCPlatformDescriptors.WPF_XAML4_Net45)
                {
                    new ButtonModel(this, Creator.RootGroup, Loc.g.GetString("Try to find the MeldaTra folder"), "", delegate (object o, System.EventArgs ev)
                    {
                        TryToFindMeldaTra();
                    }, false, false);
                }
            }
        }

        public override bool OnCancel()
        {
            // Returns true at once; a background task waits 20 ms and then queues the stored
            // action on the UI thread, so it runs after OnCancel has returned. ObjectParam must be
            // a System.Action or the cast throws inside that callback.
            Task.Run( ()=>
                {
                    System.Threading.Thread.Sleep( 20 );
                    CPC.PlatformDepended.Sync.UIRunAsync(()=>
                    {
                        ((System.Action)this._DialogParams.ObjectParam)();
                    } );
                }
            );
            return true;
        }

        public override string GetCancelCaption()
        {
            return Loc.g.GetString("Button_OK");
        }

        public override string GetCaption()
        {
            return Manager.OrigenalAppName;
        }

        void TryToFindMeldaTra()
        {
            string foundedFolder = CPC.PlatformDepended.FileSystem.TryFindMeldaTraFolder();
            // When no folder is found an error sound plays and the field is left unchanged.
            if ( string.IsNullOrEmpty( foundedFolder ) )
            {
                UiSounds.PlayError();
                return;
            }
            this._AppDataPath.SetUIValue( foundedFolder );
        }

        void ToDefaultFolder()
        {
            // Only the value shown in the folder field changes here.
            this._AppDataPath.SetUIValue(CPC.PlatformDepended.FileSystem.GetDefaultAppDataFolder().GetPath());
        }
    }
}
