/*
 * Drop-down of the bitrates a session offers. UpdateCurrent finds the index of the active bitrate
 * and pushes its caption with SetValue, and UpdateVisible hides the control when there are no
 * bitrates. UpdateSettings repeats both steps for new settings. OnOK writes into the
 * SessionSettings it is given, matching by caption against that object's own list.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UIC.LeftMenuPages;
using Providers.OTTBase;


namespace UIC.UIElemetModels.ComboBox
{
    class OttBitrate : BaseModel
    {
        private int _Current;
        private bool _bPossible;
        private SessionSettings _SS;

        public OttBitrate(LeftMenuPageModelContext context, SessionSettings ss)
            : base(context)
        {
            _SS = ss;
            CreateView(context, null);
            UpdateCurrent();
            UpdateVisible();
        }
        private void UpdateCurrent()
        {
            // This is true only for non-null settings that hold at least one bitrate. Every other
            // method checks it before touching the list.
            _bPossible = _SS != null && _SS.m_Bitrates != null && _SS.m_Bitrates.Count > 0;
            _Current = 0;

            if (_bPossible)
            {
                for (int i = 0; i < _SS.m_Bitrates.Count; i++)
                {
                    // The last matching entry wins; with no match the first bitrate (index 0) is
                    // shown.
                    if (_SS.m_Bitrate == _SS.m_Bitrates[i].m_Value) _Current = i;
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
            if (!_bPossible || _Current >= _SS.m_Bitrates.Count)
            {
                return "";
            }
            return _SS.m_Bitrates[_Current].Caption;
        }
        protected override string GetValueName() { return "Options_OTT_Bitrate"; }
        protected override string GetCaption() { return CPC.Loc.g.GetString("Bitrate"); }
        public EApplyDialogResult OnOK(SessionSettings ss)
        {
            string name = GetValueFromUI();
            // _bPossible was computed from the stored settings, while the loop reads ss, so both
            // are expected to hold the same list.
            if (_bPossible)
            {
                for (int i = 0; i < ss.m_Bitrates.Count; i++)
                {
                    if (name == ss.m_Bitrates[i].Caption)
                    {
                        // Only a different value is written, and only then is a change reported.
                        if (ss.m_Bitrate != ss.m_Bitrates[i].m_Value)
                        {
                            ss.m_Bitrate = ss.m_Bitrates[i].m_Value;
                            return EApplyDialogResult.ChangedNeedRefreshChannel;
                        }
                    }
                }
            }
            // This is reached when nothing matches or when the matched bitrate is already active.
            return EApplyDialogResult.NoChanged;
        }
        public override void OpenPopupMenuHelper(string currentValue, List<string> list, ref int current)
        {
            current = -1;
            if (_bPossible)
            {
                for (int i = 0; i < _SS.m_Bitrates.Count; i++)
                {
                    list.Add(_SS.m_Bitrates[i].Caption);
                    // current is the index in m_Bitrates, which equals the list position only when
                    // list starts empty. It stays -1 without a match.
                    if (currentValue == _SS.m_Bitrates[i].Caption) current = i;
                }
            }
        }
    }
}
