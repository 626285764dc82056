/*
 * Combo-box model for a channel's DVB modulation. The choices are every value from
 * Values.GetAllModulations shown through ModulationAsString, and the selected caption is mapped
 * back by comparing those strings.
 */
using System.Collections.Generic;
using UIC.LeftMenuPages;
using BaseTypes;
using CPC.Loc;

namespace UIC.UIElemetModels.ComboBox
{
	class Modulation : BaseModel
	{
		public Channel _Channel;
		List<EModulationValues> _Modes = new List<EModulationValues>();

		public Modulation(LeftMenuPageModelContext context, Channel ch) : base(context)
		{
			foreach(var m in Values.GetAllModulations())
				_Modes.Add(m);
			_Channel = ch;
			CreateView(context);
			SetMinWidthID(ESetMinWidthIDParam.TextBoxShortWidth);
		}

		protected override string GetValue()
		{
			// Channels without DVB data show an empty value.
			if(_Channel.DVB == null) return "";
			return Values.ModulationAsString(_Channel.DVB.m_DvbModulationPack.Modulation, true);
		}
		protected override string GetValueName()
		{
			return "mod";
		}
		protected override string GetCaption()
		{
			return g.GetString("Tr_Modulation");
		}

		public EModulationValues GetModulationValue()
		{
			var s = GetValueFromUI();
			foreach(var m in _Modes)
			{
				if(Values.ModulationAsString(m, true) == s)
				{
					return m;
				}
			}
			// With no matching caption the enum's default value is returned.
			return default(EModulationValues);
		}


		public override void OpenPopupMenuHelper(string currentValue, List<string> list, ref int current)
		{ 
			foreach(var m in _Modes)
			{
				var n = Values.ModulationAsString(m, true);
				if(n == currentValue)
					current = list.Count;
				list.Add(n);
			}
		}

	}
}
