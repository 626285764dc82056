/*
 * A combo box for choosing the UI language. Its list maps each displayed caption to the value that
 * Loc.Set takes. Every change in the UI is forwarded to the base model as it happens. OK applies
 * the chosen language through Loc.Set when it differs from the one at open time. Cancel restores
 * the original language if the selection moved.
 */
using System;
using System.Collections.Generic;
using UIC.DialogPanels;
using UIC.UIElementModels.NumberUpDownPanel;

namespace UIC.UIElementModels.ComboBox
{
    public class Localization : BaseModel
    {
        private string _Current;
        /// <summary>
        /// The caption selected when the dialog opened. OnOK and OnCancel compare against it.
        /// </summary>
        private string _Old;
        private Dictionary<string, string> _List;

        public Localization(BaseDlgPanel context) :base(context)
        {
            _List = Localization_GetItems(out _Current, CPC.Loc.g.CurrentSelectedLocalization);
            _Old = _Current;
            CreateView(context, null);
            SetMinWidthID(ESetMinWidthIDParam.TextBox2NumberWidthPlus2MenuCaptionButtonWidth);
        }

        /// <summary>
        /// Copies the dictionary returned by CPC.Loc.GetItems_All entry by entry, so this model
        /// holds its own instance. The selected caption is passed through the out parameter.
        /// </summary>
        public Dictionary<string, string> Localization_GetItems(out string selected, string currentLocalization)
        {
            Dictionary<string, string> a = CPC.Loc.GetItems_All(out selected, currentLocalization);
            Dictionary<string, string> _List = new Dictionary<string, string>();
            foreach (string key in a.Keys)
            {
                _List[key] = a[key];
            }
            return _List;
        }

        protected override string GetValue()
        {
            return _Current;
        }

        protected override string GetValueName()
        {
            return "Controls_Localization";
        }

        protected override string GetCaption()
        {
            return CPC.Loc.g.GetString("Localization");
        }

        /// <summary>
        /// Re-reads the UI text before comparing. _Current must be a key of _List, because it is
        /// used directly as an index there.
        /// </summary>
        public override DialogPanels.EApplyDialogResult OnOK()
        {
            _Current = GetValueFromUI();
            if(_Old == _Current)
            return DialogPanels.EApplyDialogResult.NoChanged;
            else
            {
                Loc.Set(_List[_Current]);
                return DialogPanels.EApplyDialogResult.Changed;
            }
        }

        /// <summary>
        /// Only the language selected at open time is re-applied. It does not matter how many
        /// changes happened in between.
        /// </summary>
        public override void OnCancel()
        {
            if(_Old != _Current)
            {
                Loc.Set(_List[_Old]);
            }
        }

        /// <summary>
        /// current is the position of _Current among the keys, or -1 if it is not a key.
        /// </summary>
        public override void OpenPopupMenuHelper(string currentValue, List<string> list, ref int current)
        {
            foreach (var item in _List.Keys)
            {
                list.Add(item);
            }
            current = list.IndexOf(_Current);
        }

        /// <summary>
        /// Repeated reports of the same caption are dropped, so base.OnChanged runs only on a real
        /// change.
        /// </summary>
        public override void OnChanged(string v)
        {
            if (v != _Current) 
            {
                _Current = v;
                base.OnChanged(v);
            }
        }
    }
}
