/*
 * Shows the source servers from a session's settings by caption and stores the chosen server's
 * address. Each entry of m_SourceServerValues carries both a Caption and an Addr. UpdateCurrent
 * finds the entry whose Addr equals m_SourceServer, GetValue shows its Caption, and OnOK maps the
 * picked Caption back to an Addr. The control hides itself when no server list is present.
 */
using CPC.Loc;
using UIC.DialogPanels;
using System;
using System.Collections.Generic;
using System.Text;
using Providers.OTTBase;

namespace UIC.UIElementModels.ComboBox
{
    public class OttServer : BaseModel
    {
        int _Current;
        bool _bPossible;

        SessionSettings _SS;

        public OttServer(BaseDlgPanel context, SessionSettings ss)
            : base(context)
        {
            _SS = ss;
            CreateView(context);
            UpdateCurrent();
            UpdateVisible();
        }

        private void UpdateCurrent()
        {
            // Every other member reads m_SourceServerValues only when this flag is true.
            _bPossible = _SS != null && _SS.m_SourceServerValues != null && _SS.m_SourceServerValues.Count != 0;
            _Current = 0;
            if (_bPossible)
            {
                // Matching is by address, so a stored address equal to entry 2's Addr gives
                // _Current 2 and shows that entry's Caption. An address missing from the list
                // leaves the first server shown.
                for (int i = 0; i < _SS.m_SourceServerValues.Count; i++)
                    if (_SS.m_SourceServer == _SS.m_SourceServerValues[i].Addr)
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
            if (!_bPossible || _Current >= _SS.m_SourceServerValues.Count)
                return "";

            return _SS.m_SourceServerValues[_Current].Caption;
        }
        protected override string GetValueName()
        {
            return "Options_OTT_Server";
        }
        protected override string GetCaption()
        {
            return g.GetString("Server");
        }

        /// <summary>
        /// Reads the list from ss, not _SS. If two entries share a Caption, the first one's Addr is
        /// stored, and any match returns Changed even when the address is unchanged.
        /// </summary>
        public EApplyDialogResult OnOK(SessionSettings ss)
        {
            string s = GetValueFromUI();
            if (_bPossible)
            {
                for (int i = 0; i < ss.m_SourceServerValues.Count; i++)
                    if (s == ss.m_SourceServerValues[i].Caption)
                    {
                        ss.m_SourceServer = ss.m_SourceServerValues[i].Addr;
                        return EApplyDialogResult.Changed;
                    }
            }
            return EApplyDialogResult.NoChanged;
        }


        /// <summary>
        /// current stays -1 when there is no list or no caption matches currentValue.
        /// </summary>
        public override void OpenPopupMenuHelper(string currentValue, List<string> list, ref int current)
        {
            current = -1;
            if (_bPossible)
            {
                for (int i = 0; i < _SS.m_SourceServerValues.Count; i++)
                {
                    list.Add(_SS.m_SourceServerValues[i].Caption);
                    if (currentValue == _SS.m_SourceServerValues[i].Caption)
                        current = i;
                }
            }
        }
    }
}
