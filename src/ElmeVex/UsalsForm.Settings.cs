/*
 * Fills the city combo box and a parallel CityInfo list from the bundled city list, then shows the
 * saved USALS site. OK writes the check box and coordinates back into the DVB engine settings and
 * saves them.
 */
using System;
using System.Globalization;
using CPC.Engines.Settings;

namespace ElmeVex
{
    /// <summary>
    /// The form's data side: the city list of usals.txt and the USALS site kept in the DVB engine settings.
    /// </summary>
    public partial class UsalsForm
    {
        void LoadCityList()
        {
            foreach (Providers.Satellite.UsalaCityList.Country country in new Providers.Satellite.UsalaCityList().Countries)
                foreach (Providers.Satellite.UsalaCityList.City c in country.Cities)
                {
                    // Coordinates come in thousandths of a degree, so 55750 becomes 55.75. Both
                    // lists grow in the same loop, so a combo index is also an m_CityList index.
                    m_CityList.Add(new CityInfo { Name = c.Name, Latitude = c.Latitide1000 / 1000.0, Longitude = c.Longitude1000 / 1000.0 });
                    CityListComboBox.Items.Add(country.Name + " - " + c.Name);
                }
            // The site saved last.
            DVBEngineSettings.SUsalsSettings s = EnginesSettings.DVBEngine.m_Usals;
            EnableUsalsCheckBox.Checked = s.m_bEnabled;
            // The invariant culture always writes '.' as the decimal separator, whatever the
            // locale.
            LatitudeTextBox.Text = s.m_Latitude.ToString(CultureInfo.InvariantCulture);
            LongitudeTextBox.Text = s.m_Longitude.ToString(CultureInfo.InvariantCulture);
        }

        private void OkButton_Click(object sender, EventArgs e)
        {
            DVBEngineSettings dvb = EnginesSettings.DVBEngine;
            dvb.m_Usals.m_bEnabled = EnableUsalsCheckBox.Checked;
            dvb.m_Usals.m_Latitude = ToDouble(LatitudeTextBox.Text);
            dvb.m_Usals.m_Longitude = ToDouble(LongitudeTextBox.Text);
            // Only OK persists. Cancel leaves the stored site as it was.
            dvb.Save();
        }
    }
}
