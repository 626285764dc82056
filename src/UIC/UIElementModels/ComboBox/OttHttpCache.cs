/*
 * Presents the HTTP caching values listed in a session's settings as a combo box and writes the
 * chosen value back. Values are shown through ToString, so display, popup and OnOK all compare
 * entries by that text. UpdateCurrent picks the index of the stored value and UpdateVisible hides
 * the control when the list is missing or empty. UpdateSettings replaces the settings and reruns
 * both steps in the same order as the constructor.
 */
using CPC.Loc;
using UIC.DialogPanels;
using System;
using System.Collections.Generic;
using System.Text;
using Providers.OTTBase;

namespace UIC.UIElementModels.ComboBox
{
    class OttHttpCache : BaseModel
    {
        int _Current;
        bool _bPossible;

        SessionSettings _SS;

        public OttHttpCache(BaseDlgPanel context, SessionSettings ss)
            : base(context)
        {
            _SS = ss;
            CreateView(context);
            UpdateCurrent();
            UpdateVisible();
        }

        private void UpdateCurrent()
        {
            // The control is usable only with a non-empty list. Otherwise it is hidden and
            // GetValue returns an empty string.
            _bPossible = _SS != null && _SS.m_HttpCachingValues != null && _SS.m_HttpCachingValues.Count != 0;
            _Current = 0;
            if (_bPossible)
            {
                // If no entry equals m_HttpCaching, the first entry is selected. With duplicates,
                // the last match wins.
                for (int i = 0; i < _SS.m_HttpCachingValues.Count; i++)
                    if (_SS.m_HttpCaching == _SS.m_HttpCachingValues[i])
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
            if (!_bPossible || _Current >= _SS.m_HttpCachingValues.Count)
                return "";

            return _SS.m_HttpCachingValues[_Current].ToString();
        }
        protected override string GetValueName()
        {
            return "Options_OTT_HttpCache";
        }
        protected override string GetCaption()
        {
            return g.GetString("HTTP Caching");
        }

        /// <summary>
        /// Returns Changed on any matching entry, even one equal to the value already set. It reads
        /// the list from ss rather than _SS.
        /// </summary>
        public EApplyDialogResult OnOK(SessionSettings ss)
        {
            string s = GetValueFromUI();
            if (_bPossible)
            {
                for (int i = 0; i < ss.m_HttpCachingValues.Count; i++)
                    if (s == ss.m_HttpCachingValues[i].ToString())
                    {
                        ss.m_HttpCaching = ss.m_HttpCachingValues[i];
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
                // Each entry's index in list equals its index in the settings, because nothing
                // else is added here.
                for (int i = 0; i < _SS.m_HttpCachingValues.Count; i++)
                {
                    list.Add(_SS.m_HttpCachingValues[i].ToString());
                    if (currentValue == _SS.m_HttpCachingValues[i].ToString())
                        current = i;
                }
            }
        }
    }
}
