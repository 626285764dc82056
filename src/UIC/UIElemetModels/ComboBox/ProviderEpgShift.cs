/*
 * Drop-down of EPG time offsets for a network provider. The constructor records the provider's
 * current shift and builds two lists with Epg.EpgFunctions.GenTimeSpanList. GetValue, OnOK and the
 * popup treat _StringList and _TimeSpanList as parallel, with entry i of one naming entry i of the
 * other. OnOK applies a new offset through SetProviderEpgShiftAndUpdateChannels.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UIC.LeftMenuPages;
using Providers;


namespace UIC.UIElemetModels.ComboBox
{
    class ProviderEpgShift : BaseModel
    {
        private BaseNetProviderType _Provider;
        private TimeSpan _Current;
        private List<string> _StringList = new List<string>();
        private List<TimeSpan> _TimeSpanList;

        public ProviderEpgShift(LeftMenuPageModelContext context, BaseNetProviderType prov)
            : base(context)
        {
            _Provider = prov;
            _Current = _Provider.ProviderEpgShift;
            // _StringList is passed in empty. Later loops run to _StringList.Count and index
            // _TimeSpanList with the same i, so _StringList must end with no more entries than the
            // returned list.
            _TimeSpanList = Epg.EpgFunctions.GenTimeSpanList(_StringList);
            CreateView(context, null);
        }
        /// <summary>
        /// Функция запроса значения параметра
        /// </summary>
        /// <returns>Значение</returns>
        protected override string GetValue()
        {
            for (int i = 0; i < _StringList.Count; i++)
            {
                if (_TimeSpanList[i] == _Current )
                {
                    return _StringList[i];
                }
            }
            // A shift that is not in the list shows as empty text.
            return "";
        }
        protected override string GetValueName() { return "Options_EpgShift"; }
        protected override string GetCaption() { return CPC.Loc.g.GetString("Guide time offset"); }
        /// <summary>
        /// OK прямоугольник диалога параметра
        /// </summary>
        /// <returns>Результат диалога</returns>
        public override EApplyDialogResult OnOK()
        {
            string name = GetValueFromUI();
            for (int i = 0; i < _StringList.Count; i++)
            {
                if (name == _StringList[i])
                {
                    // Choosing the offset already recorded in _Current exits the loop and reports
                    // NoChanged without calling the provider.
                    if (_TimeSpanList[i] == _Current) { break; }
                    _Provider.SetProviderEpgShiftAndUpdateChannels( _TimeSpanList[i] );
                    return EApplyDialogResult.Changed;
                }
            }
            return EApplyDialogResult.NoChanged;
        }
        public override void OpenPopupMenuHelper(string currentValue, List<string> list, ref int current)
        {
            current = -1;
            for (int i = 0; i < _StringList.Count; i++)
            {
                list.Add(_StringList[i]);
                if (currentValue == _StringList[i]) current = i;
            }
        }
    }
}
