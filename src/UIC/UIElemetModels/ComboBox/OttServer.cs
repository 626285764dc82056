/*
 * Drop-down of a session's source servers, shown by Caption and stored by Addr. UpdateCurrent
 * finds the entry whose Addr equals m_SourceServer and pushes its caption with SetValue.
 * UpdateVisible hides the control when the list is empty or missing, and UpdateSettings repeats
 * both steps for replacement settings. OnOK maps the chosen caption back to an address in the
 * SessionSettings passed to it.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UIC.LeftMenuPages;
using Providers.OTTBase;


namespace UIC.UIElemetModels.ComboBox
{
    class OttServer : BaseModel
    {
        private int _Current;
        private bool _bPossible;
        private SessionSettings _SS;

        public OttServer(LeftMenuPageModelContext context, SessionSettings ss)
            : base(context)
        {
            _SS = ss;
            CreateView(context, null);
            UpdateCurrent();
            UpdateVisible();
        }
        private void UpdateCurrent()
        {
            // This is false for null settings or when there are no server entries. GetValue, OnOK
            // and the popup all check it first.
            _bPossible = _SS != null && _SS.m_SourceServerValues != null && _SS.m_SourceServerValues.Count > 0;
            _Current = 0;

            if (_bPossible)
            {
                for (int i = 0; i < _SS.m_SourceServerValues.Count; i++)
                {
                    // Entries are compared by address, not caption. The last matching entry is
                    // kept, and index 0 is the fallback.
                    if (_SS.m_SourceServer == _SS.m_SourceServerValues[i].Addr)
                    {
                        _Current = i;
                    }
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
            if (!_bPossible || _Current >= _SS.m_SourceServerValues.Count)
            {
                return "";
            }
            return _SS.m_SourceServerValues[_Current].Caption;
        }
        protected override string GetValueName() { return "Options_OTT_Server"; }
        protected override string GetCaption() { return CPC.Loc.g.GetString("Server"); }
        public EApplyDialogResult OnOK(SessionSettings ss)
        {
            string name = GetValueFromUI();
            if (_bPossible)
            {
                for (int i = 0; i < ss.m_SourceServerValues.Count; i++)
                {
                    if (name == ss.m_SourceServerValues[i].Caption)
                    {
                        // The first entry with this caption supplies the address, and Changed is
                        // returned even if that address was already set.
                        ss.m_SourceServer = ss.m_SourceServerValues[i].Addr;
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
                for (int i = 0; i < _SS.m_SourceServerValues.Count; i++)
                {
                    list.Add(_SS.m_SourceServerValues[i].Caption);
                    // current counts from the first server, so it equals the list position only if
                    // list was empty on entry. It stays -1 without a match.
                    if (currentValue == _SS.m_SourceServerValues[i].Caption) current = i;
                }
            }
        }
    }
}
