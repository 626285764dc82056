/*
 * Drop-down of the time zones a session allows. Each value is rendered by
 * Tools.MyStrings.TimeZoneString, and that text is both what the UI shows and what OnOK matches to
 * find the value again. UpdateCurrent selects the active zone and pushes its text with SetValue,
 * and UpdateVisible hides the control when no zones exist. UpdateSettings reruns both for new
 * settings.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UIC.LeftMenuPages;
using Providers.OTTBase;


namespace UIC.UIElemetModels.ComboBox
{
    class OttTimeZone : BaseModel
    {
        private int _Current;
        private bool _bPossible;
        private SessionSettings _SS;

        public OttTimeZone(LeftMenuPageModelContext context, SessionSettings ss)
            : base(context)
        {
            _SS = ss;
            CreateView(context, null);
            UpdateCurrent();
            UpdateVisible();
        }
        private void UpdateCurrent()
        {
            // Every list access below is gated on this flag; null settings or an empty list
            // disable the control.
            _bPossible = _SS != null && _SS.m_TimeZoneValues != null && _SS.m_TimeZoneValues.Count > 0;
            _Current = 0;

            if (_bPossible)
            {
                for (int i = 0; i < _SS.m_TimeZoneValues.Count; i++)
                {
                    // With no matching zone, the first one stays selected.
                    if (_SS.m_TimeZone == _SS.m_TimeZoneValues[i]) _Current = i;
                }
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
            if (!_bPossible || _Current >= _SS.m_TimeZoneValues.Count)
            {
                return "";
            }
            return Tools.MyStrings.TimeZoneString(_SS.m_TimeZoneValues[_Current]);
        }
        protected override string GetValueName() { return "Options_OTT_TimeZone"; }
        protected override string GetCaption() { return CPC.Loc.g.GetString("Timezone"); }
        public EApplyDialogResult OnOK(SessionSettings ss)
        {
            string name = GetValueFromUI();
            if (_bPossible)
            {
                for (int i = 0; i < ss.m_TimeZoneValues.Count; i++)
                {
                    // This uses the same formatter as GetValue and the popup, so the captions
                    // compare equal. Values with identical text resolve to the first.
                    if (name == Tools.MyStrings.TimeZoneString(ss.m_TimeZoneValues[i]))
                    {
                        ss.m_TimeZone = ss.m_TimeZoneValues[i];
                        // Changed is returned even when the zone was already the stored one.
                        return EApplyDialogResult.Changed;
                    }
                }
            }
            return EApplyDialogResult.NoChanged;
        }
        public override void OpenPopupMenuHelper(string currentValue, List<string> list, ref int current)
        {
            current = -1;
            if (_bPossible)
            {
                for (int i = 0; i < _SS.m_TimeZoneValues.Count; i++)
                {
                    string s = Tools.MyStrings.TimeZoneString(_SS.m_TimeZoneValues[i]);
                    list.Add(s);
                    // current is the index in m_TimeZoneValues, which is the list position only
                    // when list begins empty. It stays -1 with no match.
                    if (currentValue == s) current = i;
                }
            }
        }
    }
}
