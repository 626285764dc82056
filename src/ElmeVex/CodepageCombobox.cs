/*
 * Fills a combo box with code page choices and keeps a parallel list in which cp_list[i] is the
 * code page of item i. It selects the first item whose code page equals the requested one.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Text;


namespace ElmeVex
{
    public class CodepageCombobox
    {
        static private void FullCombobox_AddItem(ComboBox cb, int codepage, List<int> cp_list, string caption, int cp)
        {
            cp_list.Add(cp);
            cb.Items.Add(caption);
            // Only the first match is selected, and Items.Clear resets SelectedIndex to -1, so
            // each fill starts with nothing selected.
            if (cp == codepage && cb.SelectedIndex < 0) cb.SelectedIndex = cb.Items.Count - 1;
        }
        static public void FullCodePagesCombobox(ComboBox cb, int codepage, List<int> cp_list)
        {
            cp_list.Clear();
            cb.Items.Clear();
            // A negative code page falls back to 0, which selects "Auto".
            if (codepage < 0) codepage = 0;
            FullCombobox_AddItem(cb, codepage, cp_list, "Auto", 0);
            FullCombobox_AddItem(cb, codepage, cp_list, "UTF8", 65001);
            FullCombobox_AddItem(cb, codepage, cp_list, "Unicode", 1200);
            FullCombobox_AddItem(cb, codepage, cp_list, "Windows-1250 Central European", 1250);
            FullCombobox_AddItem(cb, codepage, cp_list, "Windows-1251 Cyrillic", 1251);
            FullCombobox_AddItem(cb, codepage, cp_list, "Windows-1252 Western European", 1252);

            // -100 is the separator's entry, and since codepage is at least 0 here, it never gets
            // selected.
            FullCombobox_AddItem(cb, codepage, cp_list, "-", -100);

            EncodingInfo[] ei = System.Text.Encoding.GetEncodings();
            foreach (EncodingInfo info in ei)
            {
                // Code pages already added above are skipped, so no code page appears twice.
                if (cp_list.IndexOf(info.CodePage) >= 0) continue;
                FullCombobox_AddItem(cb, codepage, cp_list, info.Name, info.CodePage);
            }
        }
    }
}
