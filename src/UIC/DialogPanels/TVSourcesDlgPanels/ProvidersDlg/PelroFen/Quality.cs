/*
 * A combo box model that edits a PelroFen provider's quality setting by matching fixed captions.
 * The commands array sets both the order of the choices in the popup and the values OnOK can
 * recognise; GetCaption maps each value to its display text.
 */
using static CPC.Loc;
using UIC.UIElementModels.ComboBox;
using System.Runtime.CompilerServices;

using Providers;

namespace UIC.DialogPanels.TVSourcesDlgPanels.ProvidersDlg.PelroFen
{
    class Quality:BaseModel
    {
        PelroFenProvider _Provider;

        /// <summary>
        /// The order here is the popup order; a value missing from this array can be shown but
        /// never selected.
        /// </summary>
        static private PelroFenProvider.EQuality[] commands = new PelroFenProvider.EQuality[]
        {
            PelroFenProvider.EQuality.m,
            PelroFenProvider.EQuality.b
        };

        public Quality(BaseDlgPanel a, PelroFenProvider item) : base(a)
        {
            _Provider = item;
            CreateView(a, null);
        }
        protected override string GetValue()
        {
            return GetCaption(_Provider._Quality);
        }

        protected override string GetValueName()
        {
            return "Prov_Quality";
        }

        protected override string GetCaption()
        {
            return CPC.Loc.g.GetString("Bitrate");
        }

        /// <summary>
        /// Matches the chosen caption against each caption in turn; ChangedNeedRefreshChannel is
        /// returned only when the match differs from the current quality, and otherwise NoChanged.
        /// </summary>
        public override EApplyDialogResult OnOK()
        {
            string new_value_str = GetValueFromUI();
            foreach (PelroFenProvider.EQuality e in commands)
            {
                if (new_value_str == GetCaption(e))
                {
                    if (_Provider._Quality != e)
                    {
                        _Provider._Quality = e;
                        return EApplyDialogResult.ChangedNeedRefreshChannel;
                    }
                }
            }
            return EApplyDialogResult.NoChanged;
        }

        /// <summary>
        /// Sets current to the position of the current value; for example, "Origenal" yields index
        /// 1.
        /// </summary>
        public override void OpenPopupMenuHelper(string currentValue, System.Collections.Generic.List<string> list, ref int current)
        {
            foreach (PelroFenProvider.EQuality cmd in commands)
            {
                string caption = GetCaption(cmd);
                if (caption == currentValue) current = list.Count;
                list.Add(caption);
            }
        }

        string GetCaption(PelroFenProvider.EQuality cmd)
        {
            switch (cmd)
            {
                case PelroFenProvider.EQuality.m: return "Middle";
                case PelroFenProvider.EQuality.b: return "Origenal";

            }
            // A value without a caption falls back to the localized "None" text, which OnOK never
            // matches.
            return g.GetString("None");
        }
    }
}
