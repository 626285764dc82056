/*
 * Shows a combo box for the timeshift buffer storage: disabled, in memory or in a file. The file
 * option is removed on macOS platforms. The selection is read back by matching captions, and
 * GetCurrentMode turns it into a timeshift mode. Every change raises ValueChanged so other
 * controls can react.
 */
using CPC.Engines;
using CPC.Engines.Settings;
using static CPC.Loc;
using UIC.DialogPanels;

namespace UIC.UIElementModels.ComboBox
{
    class TimeshiftMode : BaseModel
    {
        BaseEngine.ETimeshiftStoreType[] _Modes = new BaseEngine.ETimeshiftStoreType[] { 
                BaseEngine.ETimeshiftStoreType.Disabled, 
                BaseEngine.ETimeshiftStoreType.Memory, 
                BaseEngine.ETimeshiftStoreType.File};

        public delegate void OnValueChangedHandler();
        /// <summary>
        /// Raised from OnChanged, and also from UpdateValue, which calls OnChanged itself.
        /// </summary>
        public event OnValueChangedHandler ValueChanged = null;

        public TimeshiftMode(BaseDlgPanel context)
            : base(context)
        {
            // On macOS platforms only Disabled and Memory are offered.
            if (CPC.Customization.GlobalCPC.CpcPlatform == CPC.Customization.ECpcPlatform.Apple_macOS ||
                CPC.Customization.GlobalCPC.CpcPlatform == CPC.Customization.ECpcPlatform.Apple_macOSm1)
            {
                _Modes = new BaseEngine.ETimeshiftStoreType[] { 
                    BaseEngine.ETimeshiftStoreType.Disabled, 
                    BaseEngine.ETimeshiftStoreType.Memory};
            }
            
            CreateView(context);
            SetMinWidthID(ESetMinWidthIDParam.TextBoxWidth);
        }

        public BaseEngine.ETimeshiftStoreType GetCurrentStoreMode()
        {
            string v = GetValueFromUI();
            foreach (BaseEngine.ETimeshiftStoreType t in _Modes)
            {
                if (GetModeCaption(t) == v)
                    return t;
            }

            // Returns Disabled when the UI caption matches no offered mode, for example when the
            // stored mode is File but File was removed on macOS.
            return BaseEngine.ETimeshiftStoreType.Disabled;
        }

        public BaseEngine.ETimeShiftMode GetCurrentMode()
        {
            BaseEngine.ETimeshiftStoreType st = GetCurrentStoreMode();

            // Disabled storage maps to NoBuffer. Memory and File both map to OneChannel.
            if (st == BaseEngine.ETimeshiftStoreType.Disabled)
                return BaseEngine.ETimeShiftMode.NoBuffer;
            return BaseEngine.ETimeShiftMode.OneChannel;
        }

        /// <summary>
        /// Loads the storage type from the given settings rather than from the global engine
        /// settings. It then fires OnChanged so that ValueChanged listeners see the new value.
        /// </summary>
        public void UpdateValue(AllSettings s)
        {
            SetValue(GetModeCaption(s.TimeShift.m_TsStorageType));
            OnChanged("");
        }

        protected override string GetValue()
        {
            return GetModeCaption(EnginesSettings.TimeShift.m_TsStorageType);
        }

        protected override string GetValueName()
        {
            return "Options_" + "TimeshiftMode";
        }

        protected override string GetCaption()
        {
            return g.GetString("SchedulerMode");
        }

        public override void OnChanged(string v)
        {
            if (ValueChanged != null)
                ValueChanged();
        }

        public override void OpenPopupMenuHelper(string currentValue, System.Collections.Generic.List<string> list, ref int current)
        {
            foreach (BaseEngine.ETimeshiftStoreType m in _Modes)
            {
                string caption = GetModeCaption(m);
                // current is taken before Add, so it is the index the matching caption is about to
                // get. If no caption matches, current keeps the caller's value.
                if (caption == currentValue)
                    current = list.Count;
                list.Add(caption);
            }
        }

        private static string GetModeCaption(BaseEngine.ETimeshiftStoreType m)
        {
            switch (m)
            {
                case BaseEngine.ETimeshiftStoreType.Disabled:
                    return g.GetString(@"Disabled");
                case BaseEngine.ETimeshiftStoreType.Memory:
                    return g.GetString(@"TSMode_InMemory");
                case BaseEngine.ETimeshiftStoreType.File:
                    return g.GetString(@"TSMode_InFile");
            }

            // Any store type outside the three listed cases gets an empty caption.
            return "";
        }
    }
}
