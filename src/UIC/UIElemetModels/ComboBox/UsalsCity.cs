/*
 * Two linked drop-downs, country and city, for picking a location whose coordinates fill latitude
 * and longitude text boxes. UsalsCity's constructor registers itself on the UsalsCountrys it
 * receives, and that link must exist before the country's OnChanged runs. A country change resets
 * the city to the new country's first city. A city change writes that city's coordinates, stored
 * as thousandths, into _Latitude and _Longitude. Neither OnOK stores anything; callers read the
 * picks back through GetUIValue and GetCurrentCountry.
 */
using System.Collections.Generic;
using System.Text;
using UIC.LeftMenuPages;
using Providers.Satellite;

namespace UIC.UIElemetModels.ComboBox
{
    class UsalsCountrys : BaseModel
    {
        public UsalsCity _UsalsCity;
        /// <summary>
        /// This starts as an empty country, so GetValue and the city list have an object to read
        /// before Init runs.
        /// </summary>
        private UsalaCityList.Country _CurrentCountry = new UsalaCityList.Country();
        public UsalaCityList _UsalsCityList = new UsalaCityList();
        public UsalsCountrys(LeftMenuPageModelContext context)
            : base(context)
        {
            CreateView(context, null);
        }

        public void Init(string s)
        {
            _CurrentCountry = _UsalsCityList.FindCountry(s);
            // An unknown country name gives an empty country rather than null.
            if (_CurrentCountry == null) _CurrentCountry = new Providers.Satellite.UsalaCityList.Country();
            UpdateValue();
        }
        internal UsalaCityList.Country GetCurrentCountry()
        {
            return _CurrentCountry;
        }
        protected override string GetValue()
        {
            return _CurrentCountry.Name;
        }
        protected override string GetValueName() { return "Countres"; }
        protected override string GetCaption() { return CPC.Loc.g.GetString("Country"); }
        public override EApplyDialogResult OnOK()
        {
            return EApplyDialogResult.NoChanged;
        }
        public override void OpenPopupMenuHelper(string currentValue, List<string> list, ref int current)
        {
            foreach (UsalaCityList.Country c in _UsalsCityList.Countres)
            {
                if (c.Name == currentValue) current = list.Count;
                list.Add(c.Name);
            }
        }

        public override void OnChanged(string v)
        {
            UsalaCityList.Country c = _UsalsCityList.FindCountry(v);
            // An unknown name falls back to the first listed country, or to an empty one if the
            // list is empty. The city box is then reset to match.
            if (c == null) _CurrentCountry = _UsalsCityList.Countres.Count > 0 ? _UsalsCityList.Countres[0] : new UsalaCityList.Country();
            else _CurrentCountry = c;
            _UsalsCity.OnCounryChange();
            _UsalsCity.UpdateValue();
        }
        public string GetUIValue()
        {
            return GetValueFromUI();
        }
    }
    class UsalsCity : BaseModel
    {
        private UsalsCountrys _UsalsCountry;
        private string _CurrentCity = "";
        public TextBoxModel _Longitude;
        public TextBoxModel _Latitude;

        public UsalsCity(LeftMenuPageModelContext context, UsalsCountrys countryes)
            : base(context)
        {
            _UsalsCountry = countryes;
            countryes._UsalsCity = this;
            CreateView(context, null);
        }

        public void InitCity(string s)
        {
            _CurrentCity = s;
            UpdateValue();
        }

        protected override string GetValue()
        {
            return _CurrentCity;
        }
        protected override string GetValueName() { return "City"; }
        protected override string GetCaption() { return CPC.Loc.g.GetString("City"); }
        public override EApplyDialogResult OnOK()
        {
            return EApplyDialogResult.NoChanged;
        }

        public override void OpenPopupMenuHelper(string currentValue, List<string> list, ref int current)
        {
            foreach (UsalaCityList.City c in _UsalsCountry.GetCurrentCountry().Cities)
            {
                if (c.Name == currentValue) current = list.Count;
                list.Add(c.Name);
            }
        }
        public void OnCounryChange()
        {

            UsalaCityList.Country c = _UsalsCountry.GetCurrentCountry();
            if (c != null)
            {
                // Takes the first city; a country with no cities gives an empty city.
                _CurrentCity = c.Cities.Count > 0 ? c.Cities[0].Name : "";
            }
            UpdateValue();
            // The new first city is fed through OnChanged so that the coordinate boxes follow the
            // country change too.
            OnChanged(GetValue());
        }

        public override void OnChanged(string v)
        {
            _CurrentCity = v;
            UsalaCityList.City c = _UsalsCountry.GetCurrentCountry().FindCity(v);
            // Only _Latitude is null-checked, so _Longitude must be set whenever _Latitude is. An
            // unknown city leaves both boxes unchanged.
            if (c != null && _Latitude != null)
            {
                _Latitude.SetUIText(L1000toString(c.Latitide1000));
                _Longitude.SetUIText(L1000toString(c.Longitude1000));
            }
        }

        public string GetUIValue()
        {
            return GetValueFromUI();
        }
        public static string L1000toString(int l1000)
        {
            string sign = "";
            if (l1000 < 0)
            {
                l1000 = -l1000;
                sign = "-";
            }
            // The value is in thousandths of a degree: 12345 splits into 12 and 345, and -12345
            // gives "-12,345" with a comma separator.
            int i0 = l1000 % 1000;
            int i1 = l1000 / 1000;
            // Whole numbers drop the fraction, so 45000 gives "45".
            if (i0 == 0) { return sign + i1.ToString(); }

            string sep = ",";
            if (System.Threading.Thread.CurrentThread.CurrentCulture != null)
            {
                sep = System.Threading.Thread.CurrentThread.CurrentCulture.NumberFormat.CurrencyDecimalSeparator;
            }
            // The fraction is zero-padded to three digits, so 5 becomes "0", the separator and
            // "005". The separator is the current culture's currency decimal separator.
            return string.Format("{0}{1}{2}{3:000}", sign, i1, sep, i0);
        }
    }
}
