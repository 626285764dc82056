/*
 * A combo box for limiting the video height requested from network sources. Parallel arrays pair
 * captions with the stored height: 0 for none and -1 for the current window size. The value lives
 * in EnginesSettings.Other.m_NetworkRecommendations.m_MaxVideoHeight.
 */
using System;
using UIC.DialogPanels;

namespace UIC.UIElementModels.ComboBox
{
    internal class MaxVideoSize : BaseModel
    {
        private int _CurrentIndex;
        private string[] _Sizes = new string[] { CPC.Loc.g.GetString("None"), CPC.Loc.g.GetString("Current window size"), "4K", "1080p", "720p" };
        /// <summary>
        /// Must stay parallel to _Sizes. For example, index 3 pairs the "1080p" caption with 1080.
        /// </summary>
        private int[] m_MaxHeights = new int[] { 0, -1, 2160, 1080, 720 };

        public MaxVideoSize(BaseDlgPanel context) :base(context)
        {
            int v = CPC.Engines.Settings.EnginesSettings.Other.m_NetworkRecommendations.m_MaxVideoHeight;
            _CurrentIndex = Array.IndexOf(m_MaxHeights, v);
            // An unlisted stored height is shown as index 1, the current window size entry. OnOK
            // instead falls back to index 0 for unknown text.
            if (_CurrentIndex < 0) _CurrentIndex = 1;
            CreateView(context, null);
        }

        protected override string GetValue()
        {
            return _Sizes[_CurrentIndex];
        }

        protected override string GetValueName()
        {
            return "MaxVideo";
        }

        protected override string GetCaption()
        {
            return CPC.Loc.g.GetString("Max. video size");
        }

        /// <summary>
        /// Writes the height at the caption's index when it differs from the starting index. The
        /// result asks for the channel to be refreshed.
        /// </summary>
        public override EApplyDialogResult OnOK()
        {
            string s = GetValueFromUI();
            int pos = Array.IndexOf(_Sizes, s);
            if (pos < 0) pos = 0;
            if(pos == _CurrentIndex) return DialogPanels.EApplyDialogResult.NoChanged;
            else
            {
                CPC.Engines.Settings.EnginesSettings.Other.m_NetworkRecommendations.m_MaxVideoHeight = m_MaxHeights[pos];
                return DialogPanels.EApplyDialogResult.ChangedNeedRefreshChannel;
            }
        }

        /// <summary>
        /// currentValue is ignored. The highlighted entry is always the one loaded at construction.
        /// </summary>
        public override void OpenPopupMenuHelper(string currentValue, System.Collections.Generic.List<string> list, ref int current)
        {
            list.AddRange(_Sizes);
            current = _CurrentIndex;
        }
    }
}
