/*
 * Fills a combo box with code-page captions and builds cp_list alongside it, so that index i in
 * the items and index i in cp_list always describe the same entry. A fixed set of common choices
 * comes first, then each code page from Encoding.GetEncodings that is not already listed.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Text;



namespace ElmeVex
{
    public class CodepageCombobox  
    {
        /// <summary>
        /// Appends one caption and code pair. The pair is selected only when it matches copepage
        /// and nothing is selected yet, so the first matching entry wins.
        /// </summary>
        private static void FullCombobox_AddItem(ComboBox cb, int copepage, List<int> cp_list, string caption, int cp)
        {
            cp_list.Add(cp);
            cb.Items.Add(caption);
            if (cp == copepage && cb.SelectedIndex < 0) cb.SelectedIndex = cb.Items.Count - 1;
        }

        public static void FullCodePagesCombobox(ComboBox cb, int copepage, List<int> cp_list)
        {
            cp_list.Clear();
            cb.Items.Clear();
            // Negative values fall back to 0, which selects Auto at index 0; for example, 1251
            // would instead select index 4.
            if(copepage<0)copepage = 0;

            FullCombobox_AddItem(cb, copepage, cp_list, "Auto", 0);
            FullCombobox_AddItem(cb, copepage, cp_list, "UTF8", 65001);
            FullCombobox_AddItem(cb, copepage, cp_list, "Unicode", 1200);
            FullCombobox_AddItem(cb, copepage, cp_list, "Windows-1250 Central European", 1250);
            FullCombobox_AddItem(cb, copepage, cp_list, "Windows-1251 Cyrillic", 1251);
            FullCombobox_AddItem(cb, copepage, cp_list, "Windows-1252 Western European", 1252);
            FullCombobox_AddItem(cb, copepage, cp_list, "", -100);   //delimiter

            EncodingInfo []enc_list = Encoding.GetEncodings();
            foreach (EncodingInfo e in enc_list)
            {
                // This skips codes already added, such as 65001, so each code appears once.
                if (cp_list.IndexOf(e.CodePage) < 0)
                {
                    FullCombobox_AddItem(cb, copepage, cp_list, e.Name, e.CodePage);
                }
            }
        }
        
    }
}
