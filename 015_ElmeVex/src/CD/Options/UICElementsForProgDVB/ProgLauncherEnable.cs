/*
 * Shows the remote-control startup tray-tool flag as a checkbox and saves it. GetValue fills the
 * checkbox from an options snapshot taken when the object is built, and OnOK writes the UI value
 * back to that snapshot.
 */
using ElmeVex.UIC.UIElemetModels;
using UIC.UIBridge;
using UIC.UIElemetModels.DropDwonList;
using static UIC.UIElemetModels.CheckBox.BaseModel;

namespace ElmeVex.CD.Options.UICElementsForProgDVB
{
    class ProgLauncherEnable : UIC.UIElemetModels.CheckBox.BaseModel
    {
        /// <summary>
        /// OnOK compares against and writes to this one snapshot, read once at construction.
        /// </summary>
        CommonWin32.ProgDvbExtAPI.RemoteControlOptions _RCS = CommonWin32.ProgDvbExtAPI.RemoteControlOptions.Get();
        public ProgLauncherEnable(UIC.LeftMenuPages.LeftMenuPageModelContext context)
            : base(context, null)
        {
        }

        public override UIC.LeftMenuPages.EApplyDialogResult OnOK()
        {
            // A match returns NoChange without calling Set(), so nothing is persisted.
            if (_RCS.m_StartupTreyTool == base.GetValueFromUI())
                return UIC.LeftMenuPages.EApplyDialogResult.NoChange;
            _RCS.m_StartupTreyTool = base.GetValueFromUI();
            // Set() follows the field assignment so the new flag is what gets saved.
            _RCS.Set();
            return UIC.LeftMenuPages.EApplyDialogResult.Changed;
        }

        protected override bool GetValue()
        {
            return _RCS.m_StartupTreyTool;
        }

        protected override string GetValueName()
        {
            return "ProgLauncherEnable";
        }

        protected override string GetCaption()
        {
            return "ProgLauncher";
        }
    }

}
