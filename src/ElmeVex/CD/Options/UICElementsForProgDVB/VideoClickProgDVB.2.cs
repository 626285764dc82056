/*
 * Lets the user choose what a short click on the video does, limited to the three actions in
 * _Modes. Captions from ComboBox.ShortClick.GetCaption fill the popup list and also map the picked
 * text back to an action in OnOK.
 */
using ElmeVex.bc;
using CPC.Loc;
using UIC;
using UIC.Actions;
using System.Collections.Generic;
using UIC.DialogPanels;
using UIC.UIElementModels;

namespace ElmeVex.CD.Options.UICElementsForProgDVB
{
    class VideoClickProgDVB : ComboBox.BaseModel
    {
        /// <summary>
        /// The order of this array is the order of the popup list, and OnOK only accepts these
        /// three actions.
        /// </summary>
        EAction[] _Modes = new EAction[]{EAction.None, EAction.ChannelInfo, EAction.TogglePause};

        public VideoClickProgDVB(BaseDlgPanel context)
            : base(context)
        {
            CreateView(context, null);
        }
        protected override string GetValue()
        {
            return ComboBox.ShortClick.GetCaption(ProgDVBOptions._m.UI.m_ProgDVBVideoClick);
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
            var str = GetValueFromUI();
            // The first action whose caption matches wins. Text matching no caption falls through
            // to NoChanged and leaves the setting as it was.
            foreach (var m in _Modes)
            {
                if (str == ComboBox.ShortClick.GetCaption(m))
                {
                    if (ProgDVBOptions._m.UI.m_ProgDVBVideoClick != m)
                    {
                        ProgDVBOptions._m.UI.m_ProgDVBVideoClick = m;
                        return EApplyDialogResult.Changed;
                    }
                    break;
                }
            }
            return EApplyDialogResult.NoChanged;
        }

        public override void OpenPopupMenuHelper(string currentValue, List<string> list, ref int current)
        {
            foreach (var m in _Modes)
            {
                var caption = ComboBox.ShortClick.GetCaption(m);
                // The current item is found by comparing captions with the currentValue passed in,
                // not with the stored setting.
                if (caption == currentValue)
                    current = list.Count;
                list.Add(ComboBox.ShortClick.GetCaption(m));
            }
        }
    }
}
