/*
 * Diagnostic option models: a button that opens the logs folder and two checkboxes that mirror the
 * recovery dialog flag and the restart-after-crash flag. Each checkbox reads its flag in GetValue.
 * In OnOK it compares the UI value with that flag and writes only on a difference, returning
 * NoChange otherwise.
 */
using UIC.DialogPanels;
using UIC.UIElementModels;

namespace ElmeVex.CD.Options.UICElementsForProgDVB
{
    internal class OpenLogsFolder : ButtonModel
    {
        /// <summary>
        /// The button caption is the logs path when GetLogsPath returns non-null, otherwise the
        /// localized "Logs folder" text.
        /// </summary>
        public OpenLogsFolder(BaseDlgPanel context)

            : base(context, context.Creator.RootGroup, Tools.MyFolders.GetLogsPath()!=null? Tools.MyFolders.GetLogsPath().GetPath():CPC.Loc.g.GetString("Logs folder"), "", null) { }

        public override void OnClick()
        {
            // A null or empty path from GetLogsDirectoryPathAndRemoveOld skips the launch and
            // beeps instead.
            if (!string.IsNullOrEmpty(MyDebug.GetLogsDirectoryPathAndRemoveOld("")))
            {
                // Any exception from starting the process is swallowed, so a failed open leaves no
                // message.
                try { System.Diagnostics.Process.Start(MyDebug.GetLogsDirectoryPathAndRemoveOld("")); } catch { }
            }
            else
            {
                GuiSounds.ErrorBeep();
            }
        }
    }
    internal class DebugRecovery : UIC.UIElementModels.CheckBox.BaseModel
    {
        #region Construction
        public DebugRecovery(BaseDlgPanel context)
           : base(context) { }

        public override EApplyDialogResult OnOK()
        {
            bool curBool = base.GetValueFromUI();
            // Matching values return NoChange, and EnableRecovery is not called.
            if (MyDebug.IsRecoveryEnabled() == curBool) return EApplyDialogResult.NoChange;

            MyDebug.EnableRecovery(base.GetValueFromUI());
            return EApplyDialogResult.Apply;
        }
        #endregion
        #region Override
        protected override  bool GetValue()
        {
            return MyDebug.IsRecoveryEnabled();
        }


        protected override string GetValueName()
        {
            return "Debug_RD";
        }

        protected override string GetCaption()
        {
            return  ElmeVex.PLoc.P.GetString("Recovery dialog");
        }
        #endregion
    }

    internal class RestartAfterCrash : UIC.UIElementModels.CheckBox.BaseModel
    {
        #region Construction
        public RestartAfterCrash(BaseDlgPanel context)
           : base(context) { }

        public override EApplyDialogResult OnOK()
        {
            bool curBool = base.GetValueFromUI();
            // Same compare-then-write pattern as DebugRecovery, but a change reports RestartApply.
            if (ElmeVex.bc.MyCrashManager._m.EnabledRestart == curBool) return EApplyDialogResult.NoChange;

            ElmeVex.bc.MyCrashManager._m.EnabledRestart = base.GetValueFromUI();
            return EApplyDialogResult.RestartApply;
        }
        #endregion
        #region Override
        protected override bool GetValue()
        {
            return ElmeVex.bc.MyCrashManager._m.EnabledRestart ;
        }


        protected override string GetValueName()
        {
            return "Debug_RAC";
        }

        protected override string GetCaption()
        {
            return ElmeVex.PLoc.P.GetString("restart application after");
        }
        #endregion
    }
}
