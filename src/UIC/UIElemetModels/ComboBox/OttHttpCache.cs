/*
 * Drop-down of the HTTP caching values a session allows, each shown and matched by its ToString()
 * text. UpdateCurrent locates the active value and pushes its text with SetValue, and
 * UpdateVisible hides the control when no values exist. UpdateSettings reruns both for new
 * settings. OnOK looks the UI text up in the list of the SessionSettings it is passed and stores
 * the matching value there.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UIC.LeftMenuPages;
using Providers.OTTBase;


namespace UIC.UIElemetModels.ComboBox
{
    class OttHttpCache : BaseModel
    {
        private int _Current;
        private bool _bPossible;
        private SessionSettings _SS;

        public OttHttpCache(LeftMenuPageModelContext context, SessionSettings ss)
            : base(context)
        {
            _SS = ss;
            CreateView(context, null);
            UpdateCurrent();
            UpdateVisible();
        }
        private void UpdateCurrent()
        {
            // This guards all list access: it is false for null settings, a null list or an empty
            // list.
            _bPossible = _SS != null && _SS.m_HttpCachingValues != null && _SS.m_HttpCachingValues.Count > 0;
            _Current = 0;

            if (_bPossible)
            {
                for (int i = 0; i < _SS.m_HttpCachingValues.Count; i++)
                {
                    // Later matches overwrite earlier ones; with no match, index 0 stays selected.
                    if (_SS.m_HttpCaching == _SS.m_HttpCachingValues[i]) _Current = i;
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
            if (!_bPossible || _Current >= _SS.m_HttpCachingValues.Count)
            {
                return "";
            }
            return _SS.m_HttpCachingValues[_Current].ToString();
        }
        protected override string GetValueName() { return "Options_OTT_HttpCache"; }
        protected override string GetCaption() { return CPC.Loc.g.GetString("HTTP Caching"); }
        public EApplyDialogResult OnOK(SessionSettings ss)
        {
            string name = GetValueFromUI();
            if (_bPossible)
            {
                for (int i = 0; i < ss.m_HttpCachingValues.Count; i++)
                {
                    // Text equality is the only link back to the value, so two values with the
                    // same ToString() text resolve to the first.
                    if (name == ss.m_HttpCachingValues[i].ToString())
                    {
                        ss.m_HttpCaching = ss.m_HttpCachingValues[i];
                        // Changed is reported even if the value was already active.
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
                for (int i = 0; i < _SS.m_HttpCachingValues.Count; i++)
                {
                    list.Add(_SS.m_HttpCachingValues[i].ToString());
                    // Index i counts from the start of m_HttpCachingValues, so it matches the list
                    // position only for an initially empty list. -1 means no match.
                    if (currentValue == _SS.m_HttpCachingValues[i].ToString()) current = i;
                }
            }
        }
    }
}
