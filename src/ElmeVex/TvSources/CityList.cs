/*
 * Loads a tab-separated city table from CityList.txt in the root path once, at construction, and
 * serves it to combo boxes and lookups. Countries are listed in first-seen order without repeats.
 * Cities are filtered by country, and a single city is found by exact country and name.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace ElmeVex.TvSources
{
    class CityList
    {
        public static CityList _m;

        /// <summary>
        /// Treats two values as equal when they differ by less than 0.1.
        /// </summary>
        private bool IsSame(double v1, double v2)
        {
            return Math.Abs(v1 - v2) < 0.1;
        }

        public class Item
        {
            public int Latitude1000;
            public int Longitude1000;
            public string Name;
            public string Country;
        }
        List<Item> m_List = new List<Item>(); 
        public CityList()
        {
            string path = CMyOptions.GetMyRootPath() + "CityList.txt";
            if (System.IO.File.Exists(path))
            {
                System.IO.StreamReader sr = new System.IO.StreamReader(path);
                while (!sr.EndOfStream)
                {
                    // Each line splits on tabs as country, name, latitude and longitude; lines
                    // with fewer than four fields are skipped and extra fields are ignored.
                    // Coordinates go through SafeToDouble2 and are truncated to int by the cast.
                    string[] s = sr.ReadLine().Split(new char[] { '\t' });
                    Item item = new Item();
                    if (s.Length >= 4)
                    {
                        item.Country = s[0];
                        item.Name = s[1];
                        item.Latitude1000 = (int)Tools.MyStrings.SafeToDouble2(s[2],3);
                        item.Longitude1000 = (int)Tools.MyStrings.SafeToDouble2(s[3],3);
                        m_List.Add(item);
                    }
                }
            }
        }

        public void GetCountries(ComboBox cb, string country)
        {
            cb.Items.Clear();
            // Falls back to index 0, so the first country is selected when none matches. The match
            // ignores case, and the index comes from the de-duplicated list, which is in the same
            // order as the combo items.
            int find = 0;
            country = country.ToLower();
            List<string> list = new List<string>();
            foreach (Item i in m_List)
            {
                if (list.IndexOf(i.Country) < 0)
                {
                    cb.Items.Add(i.Country);
                    list.Add(i.Country);
                }
                if (i.Country.ToLower() == country)
                    find = list.IndexOf(i.Country);
            }
            if (cb.Items.Count > 0 && find >= 0)
                cb.SelectedIndex = find;
        }
        public void GetCityList(ComboBox cb, string country, string city)
        {
            cb.Items.Clear();
            city = city.ToLower();
            int find = 0;
            foreach (Item i in m_List)
            {
                // The country must match exactly, including case, while the city is matched
                // ignoring case; with no match, the first city is selected.
                if (i.Country == country)
                {
                    cb.Items.Add(i.Name);
                    if (city == i.Name.ToLower())
                        find = cb.Items.Count -1;
                }
            }
            if (cb.Items.Count > 0 && find >=0)
                cb.SelectedIndex = find;
        }
        public Item GetCityItem(string country, string city)
        {
            foreach (Item i in m_List)
            {
                // Both fields are compared case-sensitively; returns null when no entry matches.
                if ((i.Country == country) && (i.Name == city))
                    return i;
            }
            return null;
        }
    }
}
