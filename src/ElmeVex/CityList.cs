/*
 * Loads a tab-separated city table from Cities.txt in the preset directory and uses it to fill
 * country and city combo boxes and to look up a city's stored coordinates. Each line gives
 * country, city name, latitude and longitude. If the file is missing, the list stays empty and the
 * fill methods leave their combo boxes cleared.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

namespace ElmeVex
{
    class CityList
    {
        public class Item
        {
            public Int32 Latitide1000;
            public Int32 Longitude1000;
            public String Name;
            public String Country;
        }

        /// <summary>
        /// Shared instance; starts as null.
        /// </summary>
        public static CityList _m = null; // INSTANCE

        private List<Item> m_List = null;

        // P R I V A T E ////////////////////////////////////

        private bool IsEqual(double a, double b)
        {
            // Two values count as equal when they differ by less than 0.1, for example 1.05 and
            // 1.0.
            Double delta = Math.Abs( a - b );
            return (delta < 0.1);
        }
        
        public CityList()
        {
            m_List = new List<Item>();

            String FilePath = CSetupPath.GetPresetDir() + "Cities.txt";

            if (File.Exists(FilePath))
            {
                StreamReader Tr = new StreamReader(FilePath);

                while (false == Tr.EndOfStream)
                {
                    string Line = Tr.ReadLine();
                    string[] Tokens = Line.Split('\t');
                    Item Temp = new Item();
                    // Lines with fewer than four tab-separated fields are skipped. Both
                    // coordinates are stored as Int32 values from CStrPackLib.StrToInt32 with the
                    // argument 3.
                    if (4 <= Tokens.Length)
                    {
                        Temp.Country = Tokens[0];
                        Temp.Name = Tokens[1];
                        Temp.Latitide1000 = CStrPackLib.StrToInt32(Tokens[2], 3);
                        Temp.Longitude1000 = CStrPackLib.StrToInt32(Tokens[3], 3);

                        m_List.Add(Temp);
                    }
                }
            }
        }

        /// <summary>
        /// Lists each country once, in order of first appearance, and selects the default country
        /// regardless of case. For example, with countries A, B, A, C and default "b", the items
        /// are A, B, C and index 1 is selected. With no match, the first item is selected.
        /// </summary>
        public void FillCountry(ComboBox MyCB, String DefaultCountry)
        {
            MyCB.Items.Clear();
            Int32 SelectedIndex = 0;

            List<String> CountryList = new List<String>();
            DefaultCountry = DefaultCountry.ToLower();

            foreach (Item MyItem in m_List)
            {
                if (0 > CountryList.IndexOf(MyItem.Country))
                {
                    MyCB.Items.Add(MyItem.Country);                    
                    CountryList.Add(MyItem.Country);
                }

                if (MyItem.Country.ToLower() == DefaultCountry)
                {
                    SelectedIndex = CountryList.IndexOf(MyItem.Country);
                }
            }

            if ((0 < MyCB.Items.Count) && (0 <= SelectedIndex))
            {
                MyCB.SelectedIndex = SelectedIndex;
            }
        }

        /// <summary>
        /// The country must match exactly, including case, while the city name is compared without
        /// case. When several cities match, the last one is selected; with no match, the first city
        /// is selected.
        /// </summary>
        public void FillNearestCity(ComboBox MyCB, String Country, String DefaultCity)
        {
            MyCB.Items.Clear();
            DefaultCity = DefaultCity.ToLower();

            Int32 SelectedIndex = 0;

            foreach (Item MyItem in m_List)
            {
                if (MyItem.Country == Country)
                {
                    MyCB.Items.Add(MyItem.Name); 
                    if( DefaultCity == MyItem.Name.ToLower() )
                    {
                        SelectedIndex = MyCB.Items.Count - 1;
                    }
                }
            }

            if ((0 < MyCB.Items.Count) && (0 <= SelectedIndex))
            {
                MyCB.SelectedIndex = SelectedIndex;
            }
        }

        /// <summary>
        /// Returns the first entry whose country and city match exactly, including case, or null if
        /// none does.
        /// </summary>
        public Item GetPosition(String Country, String City)
        {
            foreach (Item MyItem in m_List)
            {
                if ( (MyItem.Country == Country)&&
                     (MyItem.Name == City) )
                {
                    return MyItem;
                }
            }
            return null;
        }
    }
}
