/*
 * Folder field showing EnginesSettings.TimeShift.m_TsFolder, with saved dialog state under
 * Options_TsFolder.
 */
using UIC.DialogPanels;

namespace UIC.UIElementModels.Folder
{
    /// <summary>
    /// Timeshift buffer folder; TimeshiftOptions.ApplyOptions stores it.
    /// </summary>
    public class TimeshiftPath : BaseModel
    {
        public TimeshiftPath(BaseDlgPanel context)
            : base(context)
        {
        }

        /// <summary>
        /// Changes only the view from the given settings object; the engine settings are not
        /// written.
        /// </summary>
        public void UpdateValue(CPC.Engines.Settings.AllSettings s)
        {
            SetUIValue(s.TimeShift.m_TsFolder);
        }

        protected override string GetValue()
        {
            return CPC.Engines.Settings.EnginesSettings.TimeShift.m_TsFolder;
        }

        protected override string GetValueName()
        {
            return "Options_TsFolder";
        }

        protected override string GetCaption()
        {
            return CPC.Loc.g.GetString("Timeshift folder");
        }
    }
}
