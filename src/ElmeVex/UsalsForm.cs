/*
 * Dialog for a site latitude and longitude, which are either typed in or copied from a city list
 * loaded when the form is shown. A check box enables or disables all three inputs together.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.Globalization;

namespace ElmeVex
{
    public partial class UsalsForm : Form
    {
        class CityInfo
        {
            public string Name;
            public double Latitude;
            public double Longitude;
        };

        ArrayList m_CityList = new ArrayList();

        public UsalsForm()
        {
            InitializeComponent();
        }

        double ToDouble(string str)
        {
            // Parses with one fixed named culture instead of the current one, so the decimal
            // separator does not depend on the machine's settings.
            return Convert.ToDouble(str, CultureInfo.GetCultureInfo(ConstantStrings.GetTextAt382Len10()));
        }

        private void UsalsForm_Shown(object sender, EventArgs e)
        {
            LoadCityList();
        }

        private void CityListComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (CityListComboBox.SelectedIndex > -1)
            {
                // The combo index is used directly into m_CityList, so both must hold the cities
                // in the same order.
                CityInfo cd = (CityInfo)m_CityList[CityListComboBox.SelectedIndex];
                // ToString formats these values with the current culture.
                LatitudeTextBox.Text = cd.Latitude.ToString();
                LongitudeTextBox.Text = cd.Longitude.ToString();
            }
        }

        private void EnableUsalsCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            CityListComboBox.Enabled = EnableUsalsCheckBox.Checked;
            LongitudeTextBox.Enabled = EnableUsalsCheckBox.Checked;
            LatitudeTextBox.Enabled = EnableUsalsCheckBox.Checked;

        }
    }
}
