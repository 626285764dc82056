/*
 * Fills a ComboBox with code page captions and keeps a parallel list of code page numbers, so item
 * i in the box maps to cp_list[i]. Common encodings come first, then a blank separator, then the
 * runtime's other encodings; the first item matching the requested code page gets selected.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;

namespace ElmeVex
{
    public class CodepageCombobox
    {
        static void FullCombobox_AddItem(ComboBox cb, int copepage, List<int> cp_list, String caption, int cp)
        {
            cp_list.Add(cp);
            cb.Items.Add(caption);
            // Only the first matching item is selected; later matches leave the selection alone.
            if ((cp == copepage) && (cb.SelectedIndex < 0))
                cb.SelectedIndex = cb.Items.Count - 1;
        }

        public static void FullCodePagesCombobox(ComboBox cb, int copepage, List<int> cp_list)
        {
            cp_list.Clear();
            cb.Items.Clear();
            // Negative values become 0, so they select Auto.
            if (copepage < 0) copepage = 0;
            FullCombobox_AddItem(cb, copepage, cp_list, "Auto", 0);
            FullCombobox_AddItem(cb, copepage, cp_list, "UTF8", 65001);
            FullCombobox_AddItem(cb, copepage, cp_list, "Unicode", 1200);
            FullCombobox_AddItem(cb, copepage, cp_list, "Windows-1250 Central European", 1250);
            FullCombobox_AddItem(cb, copepage, cp_list, "Windows-1251 Cyrillic", 1251);
            FullCombobox_AddItem(cb, copepage, cp_list, "Windows-1252 Western European", 1252);

            // Since negatives were clamped to 0, -100 never matches, so this blank separator is
            // never selected.
            FullCombobox_AddItem(cb, copepage, cp_list, "", -100);

            EncodingInfo[] codePages = Encoding.GetEncodings();
            foreach (EncodingInfo codePage in codePages)
            {
                // Skips numbers already listed, e.g. 65001 from the runtime isn't added again
                // after UTF8.
                if (cp_list.IndexOf(codePage.CodePage)<0)
                    FullCombobox_AddItem(cb, copepage, cp_list, codePage.Name, codePage.CodePage);
            }
        }
    }
}
