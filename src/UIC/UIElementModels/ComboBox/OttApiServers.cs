/*
 * Offers an OTT provider type's API server choices, showing names while storing urls. _Servers and
 * _Names are parallel arrays matched by index; when the provider gives no names, the urls
 * themselves are used as names. GetValue maps the provider's current url to its name, and OnOK
 * maps the chosen name back to a url.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UIC.DialogPanels;
using CPC.Loc;
using Providers.OTTBase;

namespace UIC.UIElementModels.ComboBox
{
    class OttApiServers : BaseModel
    {
        string[] _Servers;
        string[] _Names;
        OTTBaseProviderType _ProviderType;

        public OttApiServers(BaseDlgPanel context,OTTBaseProviderType pt)
            : base(context)
        {
            _ProviderType = pt;

            _Servers = pt.GetApiServerUrlCasesOrNull();
            _Names = pt.GetApiServerNamesCasesOrNull();
            if (_Names==null)
                _Names = _Servers;

            CreateView(context);
            SetValue(GetValue());
        }

        protected override string GetValue()
        {
            // A current url that is not in the list, including null, shows the first name.
            int ix = Array.IndexOf(_Servers, _ProviderType.GetApiServerUrlOrNull());
            if (ix < 0) ix = 0;
            return _Names[ix];
        }

        protected override string GetValueName()
        {
            return "Options_OTT_ApiServers";
        }

        protected override string GetCaption()
        {
            return g.GetString("Host");
        }

        public override EApplyDialogResult OnOK()
        {
            string sel = GetValueFromUI();
            int ix = Array.IndexOf(_Names, sel);
            string url = ix >= 0 ? _Servers[ix] : "";
            if (url.IndexOf("://") < 0)
            {
                url = "http://" + url;
            }
            _ProviderType.SetApiServerUrl( url);
            return EApplyDialogResult.Changed;
        }

        /// <summary>
        /// The selection is matched against the text in the UI, not against currentValue. current
        /// stays -1 when nothing matches.
        /// </summary>
        public override void OpenPopupMenuHelper(string currentValue, List<string> list, ref int current)
        {
            current = -1;
            string selectedName= GetValueFromUI();
            foreach (string n in _Names)
            {
                list.Add(n);
                if (n == selectedName)
                     current = list.Count-1;
            }
        }
    }
}
