/*
 * Lets the user choose a time zone from the values in a session's settings.
 * Tools.MyStrings.TimeZoneString formats each value, and that same formatting is used for the
 * shown value, the popup entries and reading the choice back in OnOK. It must give a distinct
 * string per value for OnOK to pick the right one. UpdateVisible hides the control when no values
 * are offered, and UpdateSettings recomputes everything for new settings.
 */
using CPC.Loc;
using UIC.DialogPanels;
using System;
using System.Collections.Generic;
using System.Text;
using Providers.OTTBase;

namespace UIC.UIElementModels.ComboBox
{
    class OttTimeZone : BaseModel
    {
        int _Current;
        bool _bPossible;

        SessionSettings _SS;

        public OttTimeZone(BaseDlgPanel context, SessionSettings ss)
            : base(context)
        {
            _SS = ss;
            CreateView(context);
            UpdateCurrent();
            UpdateVisible();
        }

        private void UpdateCurrent()
        {
            // Every other member reads m_TimeZoneValues only when this flag is true.
            _bPossible = _SS != null && _SS.m_TimeZoneValues != null && _SS.m_TimeZoneValues.Count != 0;
            _Current = 0;
            if (_bPossible)
            {
                // Values are compared directly, not as text. A stored zone missing from the list
                // shows the first entry.
                for (int i = 0; i < _SS.m_TimeZoneValues.Count; i++)
                    if (_SS.m_TimeZone == _SS.m_TimeZoneValues[i])
                        _Current = i;
            }
            SetValue(GetValue());
        }

        private void UpdateVisible()
        {
            SetVisible(_bPossible);
        }

        public void UpdateSettings(SessionSettings ss)
        {
            _SS = ss;
            _Current = 0;
            UpdateCurrent();
            UpdateVisible();
        }

        protected override string GetValue()
        {
            // The bound check keeps GetValue from indexing past the end of the list.
            if (!_bPossible || _Current >= _SS.m_TimeZoneValues.Count)
                return "";

            return Tools.MyStrings.TimeZoneString(_SS.m_TimeZoneValues[_Current]);
        }
        protected override string GetValueName()
        {
            return "Options_OTT_TimeZone";
        }
        protected override string GetCaption()
        {
            return g.GetString("Timezone");
        }

        /// <summary>
        /// The chosen text is compared with each formatted value from ss, so the first value whose
        /// text matches is stored and Changed is returned.
        /// </summary>
        public EApplyDialogResult OnOK(SessionSettings ss)
        {
            string s = GetValueFromUI();
            if (_bPossible)
            {
                for (int i = 0; i < ss.m_TimeZoneValues.Count; i++)
                    if (s == Tools.MyStrings.TimeZoneString(ss.m_TimeZoneValues[i]))
                    {
                        ss.m_TimeZone = ss.m_TimeZoneValues[i];
                        return EApplyDialogResult.Changed;
                    }
            }
            return EApplyDialogResult.NoChanged;
        }


        public override void OpenPopupMenuHelper(string currentValue, List<string> list, ref int current)
        {
            current = -1;
            if (_bPossible)
            {
                // Each value is formatted once and reused for both the entry and the comparison.
                // current stays -1 when nothing matches.
                for (int i = 0; i < _SS.m_TimeZoneValues.Count; i++)
                {
                    string s = Tools.MyStrings.TimeZoneString(_SS.m_TimeZoneValues[i]);
                    list.Add(s);
                    if (currentValue == s)
                        current = i;
                }
            }
        }
    }
}
