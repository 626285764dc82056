/*
 * Builds the debug options: a button that opens the logs folder and three check boxes for the
 * recovery dialog, restart after a crash and simple OSD mode. The class attributes register each
 * element with a name and layout numbers, and the check boxes also name the "uic_Debug" tab. Each
 * check box reads its stored state in GetValue. OnOK writes the setting only when the box differs
 * from that state. The two crash manager flags ask for a refresh or restart, while the recovery
 * setting reports plain Changed.
 */
using ProgDvbNet.Tools;
using CPC.Loc;
using UIC;
using DaldeRix.Skins;
using UIC.DialogPanels;
using UIC.Panels;
using UIC.UIElementModels;
using IxroTor.Tools;

namespace ElmeVex.CD.Options.UICElementsForProgDVB
{
    [BaseDlgPanelModel.CreateElementAttribute("OpenLogsFolder", 110,
        ConstValuesUIC.PanelsMargin, ConstValuesUIC.PanelsMargin, ConstValuesUIC.MinWidthButton, 0)]
    class OpenLogsFolder : UIC.UIElementModels.ButtonModel
    {
        /// <summary>
        /// The button caption is the logs path when GetLogsPath returns one, and otherwise the
        /// localized "Logs folder" text.
        /// </summary>
        public OpenLogsFolder(BaseDlgPanel context)
            : base(context, context.Creator.RootGroup, MyFolders.GetLogsPath() != null ? MyFolders.GetLogsPath().GetPath() : g.GetString("Logs folder"), "", 
                  null, false, false)
        {
            
        }
        public override void OnClick()
        {
            // A null or empty directory path gives an error beep instead of trying to open
            // anything. The path is fetched again for the Process.Start call.
            if (!string.IsNullOrEmpty(MyDebug.GetLogsDirectoryPathAndRemeveOld("")))
            {
                try
                {
                    // Any exception from starting the process is swallowed, so a failure to open
                    // the folder shows nothing to the user.
                    System.Diagnostics.Process.Start(MyDebug.GetLogsDirectoryPathAndRemeveOld(""));
                } catch { }
            }
            else
            {
                GuiSounds.ErrorBeep();
            }
        }        
    }    

    [bc.DialogTabsCreator.Creator(bc.DialogTabsCreatorProgDVB.Order.Online, "uic_Debug")]
    [BaseDlgPanelModel.CreateElementAttribute("DebugRecovery", 20,
    0, 0, 0, 0)]
    class DebugRecovery : CheckBox.BaseModel
    {
        public DebugRecovery(BaseDlgPanel context) : base(context, null)
        {

        }

        public override UIC.DialogPanels.EApplyDialogResult OnOK()
        {
            // The setting is only written when the box differs from the stored state.
            if (MyDebug.IsRecoveryEnabled() == GetValueFromUI())
                return UIC.DialogPanels.EApplyDialogResult.NoChanged;
            MyDebug.EnableRecovery(GetValueFromUI());
            // Changing the recovery setting reports Changed, not a restart request as the crash
            // manager flags below do.
            return UIC.DialogPanels.EApplyDialogResult.Changed;
        }

        protected override bool GetValue()
        {
            return MyDebug.IsRecoveryEnabled();
        }

        protected override string GetValueName()
        {
            return "Debug_RD";
        }

        protected override string GetCaption()
        {
            return PLoc.P.GetString("Recovery dialog");
        }
    }

    [bc.DialogTabsCreator.Creator(bc.DialogTabsCreatorProgDVB.Order.Online, "uic_Debug")]
    [BaseDlgPanelModel.CreateElementAttribute("RestartAfterCrash", 20,
    0, 0, 0, 0)]
    class RestartAfterCrash : CheckBox.BaseModel
    {
        public RestartAfterCrash(BaseDlgPanel context) : base(context, null)
        {

        }

        public override UIC.DialogPanels.EApplyDialogResult OnOK()
        {
            // The crash manager flag is only written when the box differs from its stored value.
            if (ElmeVex.bc.MyCrashManager._m.EnabledRestart == GetValueFromUI())
                return UIC.DialogPanels.EApplyDialogResult.NoChanged;
            ElmeVex.bc.MyCrashManager._m.EnabledRestart = GetValueFromUI();
            // This asks the dialog to refresh or restart the app.
            return UIC.DialogPanels.EApplyDialogResult.ChangedNeedRefreshRestartApp;
        }
        protected override bool GetValue()
        {
            return ElmeVex.bc.MyCrashManager._m.EnabledRestart;
        }
        protected override string GetValueName()
        {
            return "Debug_RAC";
        }

        protected override string GetCaption()
        {
            return PLoc.P.GetString("restart application after");
        }
    }

    [bc.DialogTabsCreator.Creator(bc.DialogTabsCreatorProgDVB.Order.Online, "uic_Debug")]
    [BaseDlgPanelModel.CreateElementAttribute("SimpleOSDMode", 20,
    0, 0, 0, 0)]
    class SimpleOSDMode : CheckBox.BaseModel
    {
        public SimpleOSDMode(BaseDlgPanel context) : base(context, null)
        {

        }

        public override UIC.DialogPanels.EApplyDialogResult OnOK()
        {
            // Same pattern as RestartAfterCrash, but for the crash manager's SimpleOSDMode flag,
            // which also asks for a refresh or restart.
            if (ElmeVex.bc.MyCrashManager._m.SimpleOSDMode == GetValueFromUI())
                return UIC.DialogPanels.EApplyDialogResult.NoChanged;
            ElmeVex.bc.MyCrashManager._m.SimpleOSDMode = GetValueFromUI();
            return UIC.DialogPanels.EApplyDialogResult.ChangedNeedRefreshRestartApp;
        }
        protected override bool GetValue()
        {
            return ElmeVex.bc.MyCrashManager._m.SimpleOSDMode;
        }
        protected override string GetValueName()
        {
            return "Debug_SOSD";
        }

        protected override string GetCaption()
        {
            return PLoc.P.GetString("Simple OSD mode");
        }
    }

}
