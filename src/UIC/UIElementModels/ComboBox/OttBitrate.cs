/*
 * Presents the bitrates offered in a session's settings as a combo box and writes the chosen one
 * back. UpdateCurrent finds the index of m_Bitrate in m_Bitrates, and GetValue turns that index
 * into its caption. UpdateVisible hides the control when there is nothing to choose.
 * UpdateSettings swaps in new settings and repeats both steps, while OnOK matches the chosen
 * caption against the settings passed to it.
 */
using CPC.Loc;
using UIC.DialogPanels;
using System;
using System.Collections.Generic;
using System.Text;
using Providers.OTTBase;

namespace UIC.UIElementModels.ComboBox
{
    public class OttBitrate : BaseModel
    {
        int _Current;
        /// <summary>
        /// True only when settings exist and hold at least one bitrate. Every member that reads the
        /// list checks this first.
        /// </summary>
        bool _bPossible;

        SessionSettings _SS;

        public OttBitrate(BaseDlgPanel context, SessionSettings ss)
            : base(context)
        {
            _SS = ss;
            CreateView(context);
            UpdateCurrent();
            UpdateVisible();
        }

        private void UpdateCurrent()
        {
            _bPossible = _SS != null && _SS.m_Bitrates != null && _SS.m_Bitrates.Count != 0;
            _Current = 0;
            if (_bPossible)
            {
                // If several entries share the value, the last one wins. With no match, the first
                // entry is shown.
                for (int i = 0; i < _SS.m_Bitrates.Count; i++)
                    if (_SS.m_Bitrate == _SS.m_Bitrates[i].m_Value)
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
            if (!_bPossible || _Current >= _SS.m_Bitrates.Count)
                return "";

            return _SS.m_Bitrates[_Current].Caption;
        }
        protected override string GetValueName()
        {
            return "Options_OTT_Bitrate";
        }
        protected override string GetCaption()
        {
            return g.GetString("Bitrate");
        }

        /// <summary>
        /// Uses the ss argument rather than _SS, so captions are looked up in the settings being
        /// saved. Only a real change of value reports ChangedNeedRefreshChannel; choosing the
        /// bitrate already set returns NoChanged.
        /// </summary>
        public EApplyDialogResult OnOK(SessionSettings ss)
        {
            string s = GetValueFromUI();
            if (_bPossible)
            {
                for (int i = 0; i < ss.m_Bitrates.Count; i++)
                    if (s == ss.m_Bitrates[i].Caption)
                        if (ss.m_Bitrate != ss.m_Bitrates[i].m_Value)
                        {
                            ss.m_Bitrate = ss.m_Bitrates[i].m_Value;
                            return EApplyDialogResult.ChangedNeedRefreshChannel;
                        }
            }
            return EApplyDialogResult.NoChanged;
        }

        public override void OpenPopupMenuHelper(string currentValue, List<string> list, ref int current)
        {
            // current stays -1 when the control has no list or no caption matches.
            current = -1;
            if (_bPossible)
            {
                for (int i = 0; i < _SS.m_Bitrates.Count; i++)
                {
                    list.Add(_SS.m_Bitrates[i].Caption);
                    if(currentValue== _SS.m_Bitrates[i].Caption)
                        current = i;
                }
            }
        }
    }
}
