/*
 * Combo-box model with two choices, horizontal and vertical polarisation, read from the channel's
 * DVB vertical flag and mapped back by comparing captions.
 */
using System.Collections.Generic;
using UIC.LeftMenuPages;
using BaseTypes;
using CPC.Loc;

namespace UIC.UIElemetModels.ComboBox
{
	class Polarisation : BaseModel
	{
		public Channel _Channel;

		public Polarisation(LeftMenuPageModelContext context, Channel ch) : base(context)
		{
			_Channel = ch;
			CreateView(context);
			SetMinWidthID(ESetMinWidthIDParam.TextBoxShortWidth);
		}

		protected override string GetValue()
		{
			// A channel without DVB data counts as horizontal.
			return GetModeCaption(_Channel.DVB!=null && _Channel.DVB.m_IsVertPol);
		}
		protected override string GetValueName()
		{
			return "pol";
		}
		protected override string GetCaption()
		{
			return g.GetString("Tr_Polarisation");
		}

		public bool GetIsVertValue()
		{
			// Only an exact match of the vertical caption yields true; any other text reads as
			// horizontal.
			return GetValueFromUI() == GetModeCaption(true);
		}

		public override void OpenPopupMenuHelper(string currentValue, List<string> list, ref int current)
		{ 
			list.Add(GetModeCaption(false));
			list.Add(GetModeCaption(true));
			// Any value other than the horizontal caption selects index 1, vertical.
			current = list[0] == currentValue ? 0 : 1;
		}

		private string GetModeCaption(bool isVert)
		{
			if(isVert) return g.GetString("Tr_Pol_Vertical");
			return g.GetString("Tr_Pol_Horizontal");
		}

	}
}
