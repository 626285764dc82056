/*
 * Combo box model for a channel's polarisation, horizontal or vertical, shown with localized
 * captions. A channel without DVB data shows horizontal. GetIsVertValue reads the choice back as
 * true only for the vertical caption.
 */
using System.Collections.Generic;
using BaseTypes;
using CPC;
using UIC.DialogPanels;

namespace UIC.UIElementModels.ComboBox
{
	internal class Polarisation : BaseModel
	{
		public Channel _Channel;

		public Polarisation(BaseDlgPanel context, Channel ch)
			: base(context)
		{
			_Channel = ch;
			CreateView(context);
			SetMinWidthID(ESetMinWidthIDParam.TextBoxShortWidth);
		}

		protected override string GetValue()
		{
			return GetModeCaption(_Channel.DVB != null && _Channel.DVB.m_IsVertPol);
		}

		protected override string GetValueName()
		{
			return "pol";
		}

		protected override string GetCaption()
		{
			return Loc.g.GetString("Tr_Polarisation");
		}

		public bool GetIsVertValue()
		{
			return GetValueFromUI() == GetModeCaption(isVert: true);
		}

		public override void OpenPopupMenuHelper(string currentValue, List<string> list, ref int current)
		{
			list.Add(GetModeCaption(isVert: false));
			list.Add(GetModeCaption(isVert: true));
			// Index 0 is horizontal. Any other current text, including empty, selects vertical at
			// index 1.
			if (list[0] == currentValue)
			{
				current = 0;
			}
			else
			{
				current = 1;
			}
		}

		private string GetModeCaption(bool isVert)
		{
			if (isVert)
			{
				return Loc.g.GetString("Tr_Pol_Vertical");
			}
			return Loc.g.GetString("Tr_Pol_Horizontal");
		}
	}
}
