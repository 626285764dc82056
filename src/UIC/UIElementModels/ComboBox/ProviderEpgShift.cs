/*
 * Lets the user pick a guide time offset for a network provider from a list built by
 * EpgFunctions.GenTimeSpanList. That call fills _StringList with display texts and returns
 * _TimeSpanList, and the two lists are read in parallel by index. GetValue and OnOK translate
 * between an offset and its text through that pairing. OnOK applies a new offset with
 * SetProviderEpgShiftAndUpdateChannels and keeps _Current in step.
 */
using System;
using System.Collections.Generic;
using System.Text;
using CPC.Loc;
using UIC.DialogPanels;
using UIC.RightSide.UicEpg;
using Providers;

namespace UIC.UIElementModels.ComboBox
{
    class ProviderEpgShift : BaseModel
    {
        BaseNetProviderType _Provider;

        TimeSpan _Current;
        /// <summary>
        /// GenTimeSpanList fills this list in the constructor. Entry i is the text for
        /// _TimeSpanList[i].
        /// </summary>
        List<string> _StringList = new List<string>();
        List<TimeSpan> _TimeSpanList;

        public ProviderEpgShift(BaseDlgPanel context, BaseNetProviderType prov)
            :base(context)
        {
            _Provider = prov;
            _Current = _Provider.ProviderEpgShift;
            _TimeSpanList = EpgFunctions.GenTimeSpanList(_StringList);
            
            CreateView(context);
        }

        /// <summary>
        /// An offset that is not in the generated list shows as an empty string.
        /// </summary>
        protected override string GetValue()
        {
            for (int i = 0; i < _StringList.Count; i++ )
                if (_TimeSpanList[i] == _Current)
                    return _StringList[i];
            return "";
        }

        protected override string GetValueName()
        {
            return "Options_EpgShift";
        }

        protected override string GetCaption()
        {
            return g.GetString("Guide time offset");
        }

        public override EApplyDialogResult OnOK()
        {
            string s = GetValueFromUI();
            for (int i = 0; i < _StringList.Count; i++)
            {
                if (s == _StringList[i])
                {
                    // Selecting the offset already in force breaks out of the loop and returns
                    // NoChanged without calling the provider.
                    if (_TimeSpanList[i] != _Current)
                    {
                        _Provider.SetProviderEpgShiftAndUpdateChannels(_TimeSpanList[i]);
                        _Current = _TimeSpanList[i];
                        return EApplyDialogResult.Changed;
                    }
                    break;
                }
            }
            return EApplyDialogResult.NoChanged;
        }

        /// <summary>
        /// current is the index of the entry equal to currentValue, or -1 when none is.
        /// </summary>
        public override void OpenPopupMenuHelper(string currentValue, List<string> list, ref int current)
        {
            current = -1;
            for (int i = 0; i < _StringList.Count; i++)
            {
                list.Add(_StringList[i]);
                if (currentValue == _StringList[i])
                    current = i;
            }
        }
    }
}
