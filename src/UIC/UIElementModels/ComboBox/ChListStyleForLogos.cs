/*
 * A combo box for choosing how channels that have logos are laid out in the channel list. The
 * selectable layouts come from ChannelListStyles and are shown by their captions. The chosen
 * caption is mapped back to a layout only when the dialog is confirmed, and is then written to
 * Options.ChListStyleForLogos.
 */
using System.Collections.Generic;
using ChList.Tree;
using UIC.ChannelList;
using UIC.DialogPanels;

namespace UIC.UIElementModels.ComboBox
{
    internal class ChListStyleForLogos : BaseModel
    {
        /// <summary>
        /// Filled once when the model is built. Both the popup and OnOK walk this array, so they
        /// offer and accept the same set of layouts.
        /// </summary>
        private ETreeLayoutStyle[] _Modes = ChannelListStyles.GetPossibleStyles().ToArray();

        public ChListStyleForLogos(BaseDlgPanel context)  : base(context)
        {
            CreateView(context, null);
        }

        protected override string GetValue()
        {
            return ChannelListStyles.GetCaption(Options.ChListStyleForLogos);
        }

        protected override string GetValueName()
        {
            return "ChannelList_ChLogosMode";
        }

        protected override string GetCaption()
        {
            return CPC.Loc.g.GetString("StyleOfChannelsWithLogo");
        }

        /// <summary>
        /// Finds the layout whose caption matches the UI text. It reports Changed only if that
        /// layout differs from the stored option. Matching the current layout, or matching nothing,
        /// gives NoChanged.
        /// </summary>
        public override EApplyDialogResult OnOK()
        {
            string v = GetValueFromUI();
            foreach (var item in _Modes)
            {
                if (v == ChannelListStyles.GetCaption(item))
                {
                    if (Options.ChListStyleForLogos != item)
                    {
                        Options.ChListStyleForLogos = item;
                        return EApplyDialogResult.Changed;
                    }
                    break;
                }
            }
            return EApplyDialogResult.NoChanged;
        }

        public override void OpenPopupMenuHelper(string currentValue, List<string> list, ref int current)
        {
            // current is set to list.Count just before the Add, which is the index the matching
            // caption receives. This holds even when the list already holds entries.
            foreach (var p in _Modes)
            {
                string s = ChannelListStyles.GetCaption(p);
                if (s == currentValue)
                    current = list.Count;
                list.Add(s);
            }
        }

    }
}
