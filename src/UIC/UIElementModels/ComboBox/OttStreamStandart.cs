/*
 * Shows the stream standards from a session's settings by caption and stores the chosen standard's
 * ID. UpdateCurrent finds the entry whose ID equals m_StreamStandartID, GetValue shows its
 * Caption, and OnOK maps the picked Caption back to an ID. UpdateVisible hides the control
 * whenever the settings offer no standards. UpdateSettings repeats these steps for a new settings
 * object.
 */
using CPC.Loc;
using UIC.DialogPanels;
using System;
using System.Collections.Generic;
using System.Text;
using Providers.OTTBase;

namespace UIC.UIElementModels.ComboBox
{
    class OttStreamStandart : BaseModel
    {
        int _Current;
        bool _bPossible;

        SessionSettings _SS;

        public OttStreamStandart(BaseDlgPanel context, SessionSettings ss)
            : base(context)
        {
            _SS = ss;
            CreateView(context);
            UpdateCurrent();
            UpdateVisible();
        }

        private void UpdateCurrent()
        {
            // Every other member reads m_StreamStandarts only when this flag is true.
            _bPossible = _SS != null && _SS.m_StreamStandarts != null && _SS.m_StreamStandarts.Count != 0;
            _Current = 0;
            if (_bPossible)
            {
                // Matching is by ID, so a stored ID that is not in the list shows the first
                // standard. With duplicate IDs, the last match wins.
                for (int i = 0; i < _SS.m_StreamStandarts.Count; i++)
                    if (_SS.m_StreamStandartID == _SS.m_StreamStandarts[i].ID)
                        _Current = i;
            }
            SetValue(GetValue());
        }

        private void UpdateVisible()
        {
            SetVisible(_bPossible);
        }

        /// <summary>
        /// Call this after the settings object is replaced. The control becomes hidden if the new
        /// settings have no standards.
        /// </summary>
        public void UpdateSettings(SessionSettings ss)
        {
            _SS = ss;
            _Current = 0;
            UpdateCurrent();
            UpdateVisible();
        }

        protected override string GetValue()
        {
            if (!_bPossible || _Current >= _SS.m_StreamStandarts.Count)
                return "";

            return _SS.m_StreamStandarts[_Current].Caption;
        }
        protected override string GetValueName()
        {
            return "Options_OTT_StreamStandart";
        }
        protected override string GetCaption()
        {
            return g.GetString("StreamStandart");
        }

        /// <summary>
        /// Writes the ID, not the caption, into ss. Any match returns Changed, even when the ID is
        /// unchanged; text that matches no caption returns NoChanged.
        /// </summary>
        public EApplyDialogResult OnOK(SessionSettings ss)
        {
            string s = GetValueFromUI();
            if (_bPossible)
            {
                for (int i = 0; i < ss.m_StreamStandarts.Count; i++)
                    if (s == ss.m_StreamStandarts[i].Caption)
                    {
                        ss.m_StreamStandartID = ss.m_StreamStandarts[i].ID;
                        return EApplyDialogResult.Changed;
                    }
            }
            return EApplyDialogResult.NoChanged;
        }


        /// <summary>
        /// current is the index within the settings list, or -1 when there is no list or no match.
        /// </summary>
        public override void OpenPopupMenuHelper(string currentValue, List<string> list, ref int current)
        {
            current = -1;
            if (_bPossible)
            {
                for (int i = 0; i < _SS.m_StreamStandarts.Count; i++)
                {
                    list.Add(_SS.m_StreamStandarts[i].Caption);
                    if (currentValue == _SS.m_StreamStandarts[i].Caption)
                        current = i;
                }
            }
        }
    }
}
