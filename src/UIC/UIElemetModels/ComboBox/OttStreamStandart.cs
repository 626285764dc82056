/*
 * Drop-down of the stream standards a session supports, shown by Caption and stored by ID.
 * UpdateCurrent resolves m_StreamStandartID to an index and feeds the caption to SetValue, and
 * UpdateVisible hides the control when there is nothing to choose. UpdateSettings runs the same
 * steps for new settings. OnOK writes the ID of the selected caption into the SessionSettings it
 * receives.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UIC.LeftMenuPages;
using Providers.OTTBase;


namespace UIC.UIElemetModels.ComboBox
{
    class OttStreamStandart : BaseModel
    {
        private int _Current;
        private bool _bPossible;
        private SessionSettings _SS;

        public OttStreamStandart(LeftMenuPageModelContext context, SessionSettings ss)
            : base(context)
        {
            _SS = ss;
            CreateView(context, null);
            UpdateCurrent();
            UpdateVisible();
        }
        private void UpdateCurrent()
        {
            // Null settings, a null list or an empty list all leave the control hidden and inert.
            _bPossible = _SS != null && _SS.m_StreamStandarts != null && _SS.m_StreamStandarts.Count > 0;
            _Current = 0;

            if (_bPossible)
            {
                for (int i = 0; i < _SS.m_StreamStandarts.Count; i++)
                {
                    // Standards are matched by ID; an ID not in the list leaves the first standard
                    // selected.
                    if (_SS.m_StreamStandartID == _SS.m_StreamStandarts[i].ID) _Current = i;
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
            // The index check guards against _Current pointing past the end of the list.
            if (!_bPossible || _Current >= _SS.m_StreamStandarts.Count)
            {
                return "";
            }
            return _SS.m_StreamStandarts[_Current].Caption;
        }
        protected override string GetValueName() { return "Options_OTT_StreamStandart"; }
        protected override string GetCaption() { return CPC.Loc.g.GetString("StreamStandart"); }
        public EApplyDialogResult OnOK(SessionSettings ss)
        {
            string name = GetValueFromUI();
            if (_bPossible)
            {
                for (int i = 0; i < ss.m_StreamStandarts.Count; i++)
                {
                    if (name == ss.m_StreamStandarts[i].Caption)
                    {
                        // Matching is by caption text only, and Changed is returned whether or not
                        // the ID differs from the stored one.
                        ss.m_StreamStandartID = ss.m_StreamStandarts[i].ID;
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
                for (int i = 0; i < _SS.m_StreamStandarts.Count; i++)
                {
                    list.Add(_SS.m_StreamStandarts[i].Caption);
                    // current is relative to m_StreamStandarts, so it matches the list position
                    // only when list starts empty. It is -1 if nothing matches.
                    if (currentValue == _SS.m_StreamStandarts[i].Caption) current = i;
                }
            }
        }
    }
}
