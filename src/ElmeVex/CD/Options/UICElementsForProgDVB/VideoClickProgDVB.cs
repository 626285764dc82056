/*
 * Combo box for the action bound to a short click on video, stored in
 * CMyOptions._m.UI.m_ProgDVBVideoClick. Choices are limited to the three actions in _Modes, and
 * their texts come from ShortClick.GetCaption. OnOK maps the chosen text back to an action by
 * comparing captions.
 */
using System.Collections.Generic;
using UIC.Actions;
using UIC.DialogPanels;
using UIC.UIElementModels;
using UIC.UIElementModels.ComboBox;

namespace ElmeVex.CD.Options.UICElementsForProgDVB
{
    internal class VideoClickProgDVB : UIC.UIElementModels.ComboBox.BaseModel
    {
        #region Construction
        /// <summary>
        /// The array order sets the popup order and the order in which OnOK tries captions.
        /// </summary>
        EAction[] _Modes = { EAction.None, EAction.ChannelInfo, EAction.TogglePause };
        public VideoClickProgDVB(BaseDlgPanel context):base(context){ CreateView(context); }
        #endregion
        #region Override
        protected override string GetValue()
        {
            return ShortClick.GetCaption(CMyOptions._m.UI.m_ProgDVBVideoClick);
        }

        protected override string GetValueName()
        {
            return "VideoClick";
        }

        protected override string GetCaption()
        {
            return CPC.Loc.g.GetString("Short click");
        }

        public override EApplyDialogResult OnOK()
        {
            string sClick = GetValueFromUI();
            // The first mode whose caption equals the chosen text wins. If no caption matches, the
            // loop ends and NoChanged is returned with the setting untouched.
            foreach (EAction m in _Modes)
            {
                if (sClick == ShortClick.GetCaption(m))
                {
                    if (CMyOptions._m.UI.m_ProgDVBVideoClick != m)
                    {
                        CMyOptions._m.UI.m_ProgDVBVideoClick = m;
                        return EApplyDialogResult.Changed;
                    }
                    // A matching caption for the mode already stored stops the search and falls
                    // through to NoChanged.
                    break;
                }
            }
            return EApplyDialogResult.NoChanged;
        }

        public override void OpenPopupMenuHelper(string currentValue, List<string> list, ref int current)
        {
            foreach (EAction m in _Modes)
            {
                string s = ShortClick.GetCaption(m);

                // The selected index is found by comparing captions with the currentValue
                // argument, not with the stored setting.
                if (s == currentValue) current = list.Count;
                list.Add(ShortClick.GetCaption(m));
            }
        }
        #endregion
    }
}
