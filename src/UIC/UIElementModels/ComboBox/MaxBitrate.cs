/*
 * A combo box for limiting the network bitrate. Two parallel arrays pair each caption with the
 * value stored in EnginesSettings.Other.m_NetworkRecommendations.m_MaxBitrate. Index 0 means no
 * limit.
 */
using System;
using UIC.DialogPanels;

namespace UIC.UIElementModels.ComboBox
{
    internal class MaxBitrate : BaseModel
    {
        private int _CurrentIndex;
        /// <summary>
        /// Must stay the same length and order as m_MaxBitrate, because one index selects from both
        /// arrays.
        /// </summary>
        private string[] _Sizes = new string[] { CPC.Loc.g.GetString("None"), "10 mbit", "5 mbit", "1 mbit" };
        private int[] m_MaxBitrate = new int[] {0,  104857600, 52428800, 10485760 };

        public MaxBitrate(BaseDlgPanel context) : base(context)
        {
            int v = CPC.Engines.Settings.EnginesSettings.Other.m_NetworkRecommendations.m_MaxBitrate;
            // A stored value that is not in the table is shown as the first entry, None.
            _CurrentIndex = Array.IndexOf(m_MaxBitrate, v);
            if (_CurrentIndex < 0) _CurrentIndex = 0;
            CreateView(context, null);
        }

        protected override string GetValue()
        {
            return _Sizes[_CurrentIndex];
        }

        protected override string GetValueName()
        {
            return "MaxBitrate";
        }

        protected override string GetCaption()
        {
            return CPC.Loc.g.GetString("Max. bitrate");
        }

        /// <summary>
        /// Unrecognized text also maps to index 0. A change is reported only when the index differs
        /// from the one loaded at construction, and the result asks for the channel to be
        /// refreshed.
        /// </summary>
        public override EApplyDialogResult OnOK()
        {
            string s = GetValueFromUI();
            int pos = Array.IndexOf(_Sizes, s);
            if (pos < 0) pos = 0;
            if (pos == _CurrentIndex) return DialogPanels.EApplyDialogResult.NoChanged;
            else
            {
                CPC.Engines.Settings.EnginesSettings.Other.m_NetworkRecommendations.m_MaxBitrate = m_MaxBitrate[pos];
                return DialogPanels.EApplyDialogResult.ChangedNeedRefreshChannel;
            }
        }

        /// <summary>
        /// The captions are added unchanged and current is the index loaded at construction.
        /// currentValue is ignored.
        /// </summary>
        public override void OpenPopupMenuHelper(string currentValue, System.Collections.Generic.List<string> list, ref int current)
        {
            list.AddRange(_Sizes);
            current = _CurrentIndex;
        }
    }
}
