/*
 * Two linked combo boxes pick a country and then a city from a UsalaCityList, and fill latitude
 * and longitude text boxes from the chosen city. UsalsCity's constructor registers itself on its
 * UsalsCountrys, so it must be built before the country box raises OnChanged, which calls back
 * into it. A country change resets the city to that country's first city and writes its
 * coordinates. A city change writes the coordinates of the city found by name. Neither OnOK stores
 * anything; callers read the picks through GetUIValue.
 */
using CPC.Loc;
using Providers.Satellite;
using UIC.DialogPanels;
using System.Collections.Generic;
using System.Text;

namespace UIC.UIElementModels.ComboBox
{
    class UsalsCountrys:BaseModel
    {
        /// <summary>
        /// Set by the UsalsCity constructor. OnChanged uses it without a null check.
        /// </summary>
        public UsalsCity _UsalsCity;
        public UsalaCityList _UsalsCityList = new UsalaCityList();
        UsalaCityList.Country _CurrentCountry = new UsalaCityList.Country();

        public UsalsCountrys(BaseDlgPanel context)
            : base(context)
        {
            CreateView(context);
        }

        /// <summary>
        /// An unknown name gives an empty Country instead of null, so GetValue and the city box can
        /// still read it.
        /// </summary>
        public void Init(string s)
        {
            _CurrentCountry = _UsalsCityList.FindCountry(s);
            if (_CurrentCountry == null)
                _CurrentCountry = new UsalaCityList.Country();
            UpdateValue();
        }

        internal UsalaCityList.Country GetCurrentCountry()
        {
            return _CurrentCountry;
        }

        #region BaseModel

        protected override string GetValue()
        {
            return _CurrentCountry.Name;
        }

        protected override string GetValueName()
        {
            return "Countres";
        }

        protected override string GetCaption()
        {
            return g.GetString("Country");
        }

        public override EApplyDialogResult OnOK()
        {
            return EApplyDialogResult.NoChanged;
        }

        /// <summary>
        /// current gets the index the matching name will have once it is added. With no match,
        /// current keeps the value passed in.
        /// </summary>
        public override void OpenPopupMenuHelper(string currentValue, List<string> list, ref int current)
        {
            foreach (UsalaCityList.Country c in  _UsalsCityList.Countres)
            {
                if (c.Name == currentValue)
                    current = list.Count;

                list.Add(c.Name);
            }
        }
        #endregion

        /// <summary>
        /// An unknown country falls back to the first one in the list, or to an empty Country when
        /// the list is empty, so the current country stays non-null.
        /// </summary>
        public override void OnChanged(string v)
        {
            UsalaCityList.Country c = _UsalsCityList.FindCountry(v);
            if (c == null)
                _CurrentCountry = _UsalsCityList.Countres.Count > 0 ? _UsalsCityList.Countres[0] : new UsalaCityList.Country();
            else
                _CurrentCountry = c;

            // The city is reset before it is redisplayed, so the box shows a city of the new
            // country rather than the old one.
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
        UsalsCountrys _UsalsCountry;
        private string _CurrentCity = "";

        /// <summary>
        /// Assigned from outside. OnChanged fills them only when _Latitude is set, and then writes
        /// _Longitude as well.
        /// </summary>
        public TextBoxModel _Longitude;
        public TextBoxModel _Latitude;

        public UsalsCity(BaseDlgPanel context, UsalsCountrys countryes)
            : base(context)
        {
            _UsalsCountry = countryes;
            countryes._UsalsCity = this;
            CreateView(context);
        }

        public void InitCity(string s)
        {
            _CurrentCity = s;
            UpdateValue();
        }

        #region BaseModel

        protected override string GetValue()
        {
            return _CurrentCity;
        }

        protected override string GetValueName()
        {
            return "City";
        }

        protected override string GetCaption()
        {
            return g.GetString("City");
        }

        public override EApplyDialogResult OnOK()
        {
            return EApplyDialogResult.NoChanged;
        }

        /// <summary>
        /// Lists the cities of whichever country the country box currently holds.
        /// </summary>
        public override void OpenPopupMenuHelper(string currentValue, List<string> list, ref int current)
        {
            foreach (UsalaCityList.City c in _UsalsCountry.GetCurrentCountry().Cities)
            {
                if (c.Name == currentValue)
                    current = list.Count;

                list.Add(c.Name);
            }
        }
        #endregion

        public void OnCounryChange()
        {
            UsalaCityList.Country c = _UsalsCountry.GetCurrentCountry();
            // A country with no cities gives an empty city.
            if (c !=null)
                _CurrentCity = c.Cities.Count > 0 ? c.Cities[0].Name : "";
            // OnChanged receives the new city's name so the coordinate boxes follow the reset.
            // When FindCity finds nothing, the boxes keep their previous text.
            base.UpdateValue();

            OnChanged(GetValue());
        }

        /// <summary>
        /// v is stored even if it names no city of the current country. The coordinates change only
        /// when FindCity finds the city.
        /// </summary>
        public override void OnChanged(string v)
        {
            _CurrentCity = v;
            UsalaCityList.City c = _UsalsCountry.GetCurrentCountry().FindCity(v);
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

        /// <summary>
        /// Turns a coordinate held in thousandths into text with three fraction digits. For 12345,
        /// div is 345 and the whole part is 12, giving 12, the separator, then 345. For -3007, the
        /// sign is split off first and div is 7, padded to 007, giving -3, the separator, then 007.
        /// </summary>
        public static string L1000toString(int l1000)
        {
            string sign = "";
            if (l1000 < 0)
            {
                l1000 = -l1000;
                sign = "-";
            }
            int div = l1000 % 1000; l1000 = l1000 / 1000;
            // Whole numbers drop the fraction but keep the sign, so -5000
            // gives "-5".
            if (div == 0)
                return sign + l1000.ToString();

            // The separator comes from the current culture's currency format. A comma is used only
            // when no culture is set.
            string dec = ",";
            if (System.Threading.Thread.CurrentThread.CurrentCulture != null)
                dec = System.Threading.Thread.CurrentThread.CurrentCulture.NumberFormat.CurrencyDecimalSeparator;
            
            return string.Format("{0}{1}{2}{3:000}", sign, l1000, dec, div);
        }
    }
}
