/*
 * Drop-down that chooses between the standard and the usual (compact) layout for channels with
 * logos. The current layout comes from the usual bit in the tree's flags, and callers read the
 * selection back through IsCompact.
 */
using System.Collections.Generic;
using System.Text;
using UIC.LeftMenuPages;
using ChList.Tree;


namespace UIC.UIElemetModels.ComboBox
{
    class ChannelListStyleMeldaTra : BaseModel
    {
        private ChListTreeParameters _Tree;


        private ETreeLayoutStyle[] styles = new ETreeLayoutStyle[]
        {
            ETreeLayoutStyle.standart
            , ETreeLayoutStyle.usual
        };

        public ChannelListStyleMeldaTra(LeftMenuPageModelContext context, ChListTreeParameters tree)
            : base(context)
        {
            _Tree = tree;
            CreateView(context, null);
        }

        protected override string GetValue()
        {
            // Only the usual flag is tested: when it is set the usual caption is shown, and when
            // it is clear the standart caption is shown.
            return CPC.Helpers.Enum2Caption.ChListStyleForLogos((_Tree.m_TreeFlags & ChListTreeParameters.EChListTreeParametersFlags.usual) != 0 ? ETreeLayoutStyle.usual : ETreeLayoutStyle.standart );
        }
        protected override string GetValueName() { return "Style"; }
        protected override string GetCaption() { return CPC.Loc.g.GetString("StyleOfChannelsWithLogoShort"); }

        public bool IsCompact()
        {
            // This compares captions, so it is true only when the UI text equals the usual style
            // caption exactly.
            return GetValueFromUI() == CPC.Helpers.Enum2Caption.ChListStyleForLogos(ETreeLayoutStyle.usual);
        }

        public override void OpenPopupMenuHelper(string currentValue, List<string> list, ref int current)
        {
            foreach (ETreeLayoutStyle cmd in styles)
            {
                string s = CPC.Helpers.Enum2Caption.ChListStyleForLogos(cmd);
                if (s == currentValue) current = list.Count;
                list.Add(s);
            }
        }
    }
}
