/*
 * LnbType is a combo-box model for the LNB type of one Lnb object, tied to three text boxes that
 * hold its LOF values. SetLofTexts wires up the boxes and sets their visibility from the current
 * choice. OnChanged then reapplies the visibility and writes preset LOF texts for the picked type.
 * OnOK only stores the chosen type in the Lnb. GetLnbTypeCaption is the shared mapping, used both
 * to show a type and to parse the combo text back.
 */
using System.Collections.Generic;
using BaseTypes;
using CPC.Loc;
using Providers.Satellite;
using UIC.DialogPanels;
using UIC.Editors;

namespace UIC.UIElementModels.ComboBox
{
    class LnbType : BaseModel
    {
        private Providers.Satellite.Objects.Lnb _Lnb;
        private TextBoxModel _Lof1;
        private TextBoxModel _LofSwitch;
        private TextBoxModel _Lof2;
        

        /// <summary>
        /// Sets the row order of the popup and the types that GetLnbTypeFromUI recognises.
        /// </summary>
        ELnbTypes[] _Types = { ELnbTypes.KuUniversal, ELnbTypes.KuCircular, ELnbTypes.CBand, ELnbTypes.CBandBandstacked, ELnbTypes.KABand};
        
        public LnbType(BaseDlgPanel context, Providers.Satellite.Objects.Lnb Lnb, IGroup group)
            :base(context)
        {
            _Lnb=Lnb;
            CreateView(context,group);
        }

        public void	SetLofTexts(TextBoxModel Lof1, TextBoxModel LofSwitch,TextBoxModel Lof2)
        {
            _Lof1=Lof1;
            _LofSwitch = LofSwitch;
            _Lof2 = Lof2;
            UpdateLnbType();
        }
        /// <summary>
        /// Last applied visibility of the Lof2 and switch boxes. They start true, so the first call
        /// with any type other than KuUniversal triggers a relayout.
        /// </summary>
        bool _bLastLof2Visible = true;
        bool _bLastSWVisible = true;
        ELnbTypes UpdateLnbType()
        {
            ELnbTypes type = GetLnbTypeFromUI();
            bool bUniversal = type == ELnbTypes.KuUniversal;
            // Lof2 is shown for KuUniversal and CBandBandstacked; the switch box is shown only for
            // KuUniversal.
            bool bFullLnb = type == ELnbTypes.CBandBandstacked || type == ELnbTypes.KuUniversal;
            if (_Lof2 != null)
                _Lof2.SetVisible(bFullLnb);
            if (_LofSwitch!=null)
                _LofSwitch.SetVisible(bUniversal);

            // The page owner is asked to relayout only when a visibility actually flips. For
            // example, going from KuUniversal to CBand hides both boxes and triggers a single
            // relayout.
            if (_bLastLof2Visible != bFullLnb || _bLastSWVisible != bUniversal)
            {
                _bLastLof2Visible = bFullLnb;
                _bLastSWVisible = bUniversal;
                _Context.Creator.LeftMenuPageOwnerApi.ILeftMenuPageOwnerApi_UpdateAfterVisibleChange();
            }
            return type;
        }
        public override void OnChanged(string v)
        {
            // Before SetLofTexts has run there are no boxes to fill, so the change is ignored.
            if (_Lof1 == null)
                return;

            switch (UpdateLnbType())
            {
                // Types that show Lof2 or the switch box also get preset texts for them; the other
                // types set only Lof1 and leave the hidden boxes unchanged.
                case ELnbTypes.KuUniversal:
                    _Lof1.SetUIText("9750");
                    _Lof2.SetUIText("10600");
                    _LofSwitch.SetUIText("11700");
                    break;
                case ELnbTypes.KuCircular:
                    _Lof1.SetUIText("10750");
                    break;
                case ELnbTypes.CBand:
                    _Lof1.SetUIText("5150");
                    break;
                case ELnbTypes.CBandBandstacked:
                    _Lof1.SetUIText("5150");
                    _Lof2.SetUIText("5750");
                    break;
				case ELnbTypes.KABand:
					_Lof1.SetUIText("20250");
					break;
				default:
                    break;
            }
        }


        protected override string GetValue()
        {
            return GetLnbTypeCaption(_Lnb.m_LnbType);
        }


        protected override string GetValueName()
        {
            return "LnbType";
        }

        protected override string GetCaption()
        {
            return CPC.Loc.g.GetString("Lnb_Type");
        }

        private ELnbTypes GetLnbTypeFromUI()
        {
            string uiV = GetValueFromUI();
            foreach (ELnbTypes t in _Types)
            {
                if (uiV == GetLnbTypeCaption(t))
                    return t;
            }
            // Unmatched text reads as KuUniversal.
            return ELnbTypes.KuUniversal;
        }

        public override EApplyDialogResult OnOK()
        {
            _Lnb.m_LnbType = GetLnbTypeFromUI();
            return EApplyDialogResult.Changed;
        }

        public override void OpenPopupMenuHelper(string currentValue, List<string> list, ref int current)
        {
            foreach (ELnbTypes t in _Types)
            {
                string v = GetLnbTypeCaption(t);
                if (v == currentValue)
                    current = list.Count;
                list.Add(v);
            }
        }

        public static string GetLnbTypeCaption(ELnbTypes type)
        {
            switch (type)
            {
                case ELnbTypes.CBand:
                    return CPC.Loc.g.GetString("LNB_TYPE_C_Band");
                case ELnbTypes.KuCircular:
                    return CPC.Loc.g.GetString("LNB_TYPE_KU_Circular");
                case ELnbTypes.KuUniversal:
                    return CPC.Loc.g.GetString("LNB_TYPE_KU_Universal");
                case ELnbTypes.CBandBandstacked:
                    return CPC.Loc.g.GetString("LNB_TYPE_C_Band_Bandstacked");
				case ELnbTypes.KABand:
					// The KA caption is derived from the C band caption: a trimmed text such as "C
					// Band" becomes "KA Band", and any other text gives the fixed "KA band".
					string sk = CPC.Loc.g.GetString("LNB_TYPE_C_Band").Trim();
					if (sk.Substring(0, 2) == "C ")
					{
						return "KA " + sk.Substring(2);
					}
					else
					{
						return "KA band";	
					}

				default:
                    return "";
            }
        }
    }
}
