/*
 * A combo box for choosing the text codepage of a list provider's M3u data. Tools.Encodings fills
 * two parallel lists, captions and codepage numbers, and sets the index of the provider's current
 * codepage. The captions feed the popup and the displayed value. On OK the chosen caption's
 * position picks the number written back to the provider.
 */
using System.Collections.Generic;
using UIC.DialogPanels;

namespace UIC.UIElementModels.ComboBox
{
    internal class Codepage : BaseModel
    {
        private int _Current;
        private Providers.CustomListProvider _Provider;

        public Codepage(BaseDlgPanel context, Providers.CustomListProvider prov) : base(context)
        {
            m_Codepages = new List<int>();
            m_CodepageCaptions = new List<string>();
            // -1 until GetCodePages sets it through the ref parameter. GetValue indexes the
            // caption list with it.
            _Current = -1;
            _Provider = prov;
            Tools.Encodings.GetCodePages(_Provider.M3uCodepage, ref _Current, m_CodepageCaptions, m_Codepages);
            CreateView(context, null);
            SetMinWidthID(ESetMinWidthIDParam.TextBoxWidth);
        }

        /// <summary>
        /// Parallel to m_CodepageCaptions, so position i in one list pairs with position i in the
        /// other.
        /// </summary>
        private List<int> m_Codepages;
        private List<string> m_CodepageCaptions;

        protected override string GetValue()
        {
            return m_CodepageCaptions[_Current];
        }

        protected override string GetValueName()
        {
            return "Options_Codepage";
        }

        protected override string GetCaption()
        {
            return CPC.Loc.g.GetString("M3u Codepage");
        }

        /// <summary>
        /// Any caption found in the list is written to the provider as Changed, even when it is the
        /// codepage already stored. Text that matches no caption leaves the provider as it is.
        /// </summary>
        public override EApplyDialogResult OnOK()
        {
            string v = GetValueFromUI();
            for (int i = 0; i < m_CodepageCaptions.Count; i++)
            {
                if (v == m_CodepageCaptions[i])
                {
                    _Provider.M3uCodepage = m_Codepages[i];
                    return EApplyDialogResult.Changed;
                }
            }
            return EApplyDialogResult.NoChanged;
        }

        public override void OpenPopupMenuHelper(string currentValue, List<string> list, ref int current)
        {
            foreach (var p in m_CodepageCaptions)
            {
                if (currentValue == p) current = list.Count;
                list.Add(p);
            }
        }
    }
}
