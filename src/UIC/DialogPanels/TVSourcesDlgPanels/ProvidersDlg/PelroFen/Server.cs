/*
 * A combo box model that lets the user pick a PelroFen provider's server from a fixed list. The
 * commands array fixes both the popup order and the set of values OnOK can map back, and
 * GetCaption supplies the caption that serves both as display text and as the matching key.
 */
using static CPC.Loc;
using UIC.UIElementModels.ComboBox;
using System.Runtime.CompilerServices;

using Providers;



namespace UIC.DialogPanels.TVSourcesDlgPanels.ProvidersDlg.PelroFen
{
    class Server:BaseModel
    {
        PelroFenProvider _Provider;

        /// <summary>
        /// Popup order of the servers; only the values listed here can be selected.
        /// </summary>
        static private PelroFenProvider.EServers[] commands = new PelroFenProvider.EServers[]
        {
            PelroFenProvider.EServers.Default,
            PelroFenProvider.EServers.Germany,
            PelroFenProvider.EServers.Czech,
            PelroFenProvider.EServers.Germany2,
            PelroFenProvider.EServers.Spain,
            PelroFenProvider.EServers.Netherlands,
            PelroFenProvider.EServers.France
        };

        public Server(BaseDlgPanel a, PelroFenProvider item) : base(a)
        {
            _Provider = item;
            CreateView(a, null);
        }
        protected override string GetValue()
        {
            return GetCaption(_Provider._Server);
        }

        protected override string GetValueName()
        {
            return "Prov_Server";
        }

        protected override string GetCaption()
        {
            return CPC.Loc.g.GetString("Server");
        }

        /// <summary>
        /// Maps the chosen caption back to a server by comparing it with each caption in array
        /// order. The channel needs a refresh only when the server really changed; an unknown or
        /// unchanged caption gives NoChanged.
        /// </summary>
        public override EApplyDialogResult OnOK()
        {
            string new_value_str = GetValueFromUI();
            foreach(PelroFenProvider.EServers e in commands)
            {
                if (new_value_str == GetCaption(e))
                {
                    if(_Provider._Server!=e)
                    {
                        _Provider._Server = e;
                        return EApplyDialogResult.ChangedNeedRefreshChannel;
                    }
                }
            }
            return EApplyDialogResult.NoChanged;
        }

        /// <summary>
        /// Builds the popup list and marks the current entry; for example, a current value of
        /// "Germany(2)" makes current 3.
        /// </summary>
        public override void OpenPopupMenuHelper(string currentValue, System.Collections.Generic.List<string> list, ref int current)
        {
            foreach (PelroFenProvider.EServers cmd in commands)
            {
                string caption = GetCaption(cmd);
                if (caption == currentValue) current = list.Count;
                list.Add(caption);
            }
        }

        /// <summary>
        /// Captions must differ from each other, because OnOK identifies a server by its caption;
        /// the two German servers are kept apart only by their suffixes (1) and (2).
        /// </summary>
        string GetCaption(PelroFenProvider.EServers cmd)
        {
            switch (cmd)
            {
                case PelroFenProvider.EServers.Default: return "Default";
                case PelroFenProvider.EServers.Germany: return "Germany(1)";
                case PelroFenProvider.EServers.Czech: return "Czech";
                case PelroFenProvider.EServers.Germany2: return "Germany(2)";
                case PelroFenProvider.EServers.Spain: return "Spain";
                case PelroFenProvider.EServers.Netherlands: return "Netherlands";
                case PelroFenProvider.EServers.France: return "France";

            }
            // Values without a caption show as the localized "None", which matches no server in
            // OnOK.
            return g.GetString("None");
        }


    }
}
