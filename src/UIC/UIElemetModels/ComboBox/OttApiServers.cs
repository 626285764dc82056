/*
 * Drop-down of the OTT provider's API hosts. _Names and _Servers are parallel arrays, so a name is
 * turned into its URL through its index, and OnOK stores that URL on the provider type.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UIC.LeftMenuPages;
using Providers.OTTBase;


namespace UIC.UIElemetModels.ComboBox
{
    class OttApiServers : BaseModel
    {
        private string[] _Servers;
        private string[] _Names;
        private OTTBaseProviderType _ProviderType;

        public OttApiServers(LeftMenuPageModelContext context, OTTBaseProviderType pt)
            : base(context)
        {
            _ProviderType = pt;
            _Servers = pt.GetApiServerUrlCasesOrNull();
            _Names = pt.GetApiServerNamesCasesOrNull();
            // When there are no separate names, the URLs themselves are shown, which keeps both
            // arrays the same length.
            if (_Names == null) _Names = _Servers;
            CreateView(context, null);
            SetValue(GetValue());
        }

        protected override string GetValue()
        {
            int c = Array.IndexOf(_Servers, _ProviderType.GetApiServerUrlOrNull());
            // A stored URL that is not among the cases shows the first entry.
            if (c < 0) c = 0;
            return _Names[c];
        }
        protected override string GetValueName() { return "Options_OTT_ApiServers"; }
        protected override string GetCaption() { return CPC.Loc.g.GetString("Host"); }

        public override EApplyDialogResult OnOK()
        {
            string val = GetValueFromUI();
            int a = Array.IndexOf(_Names, val);
            val = a >= 0 ? _Servers[a] : "";
            if (val.IndexOf("://") < 0)
            {
                val = "http://" + val;
            }
            _ProviderType.SetApiServerUrl(val);
            return EApplyDialogResult.Changed;
        }
        public override void OpenPopupMenuHelper(string currentValue, List<string> list, ref int current)
        {
            current = -1;
            // The selection is taken from GetValueFromUI, not from currentValue. current stays -1
            // when nothing matches.
            string val = GetValueFromUI();
            foreach (var e in _Names)
            {
                list.Add(e);
                if (e == val)
                {
                    current = list.Count - 1;
                }
            }
        }
    }
}
