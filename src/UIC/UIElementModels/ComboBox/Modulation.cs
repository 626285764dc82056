/*
 * Combo box model for a channel's DVB modulation. The choices are every modulation from Values,
 * shown as translated strings. The current value is the translated string of the channel's
 * modulation, or empty without DVB data, and GetModulationValue maps the chosen string back.
 */
using System.Collections.Generic;
using BaseTypes;
using CPC;
using UIC.DialogPanels;

namespace UIC.UIElementModels.ComboBox
{
	internal class Modulation : BaseModel
	{
		public Channel _Channel;

		private List<EModulationValues> _Modes = new List<EModulationValues>();

		public Modulation(BaseDlgPanel context, Channel ch)
			: base(context)
		{
			EModulationValues[] allModulations = Values.GetAllModulations();
			foreach (EModulationValues mode in allModulations)
			{
				_Modes.Add(mode);
			}
			_Channel = ch;
			CreateView(context);
			SetMinWidthID(ESetMinWidthIDParam.TextBoxShortWidth);
		}

		protected override string GetValue()
		{
			if (_Channel.DVB == null)
			{
				return "";
			}
			return Values.ModulationAsString(_Channel.DVB.m_DvbModulationPack.Modulation, useTranslation: true);
		}

		protected override string GetValueName()
		{
			return "mod";
		}

		protected override string GetCaption()
		{
			return Loc.g.GetString("Tr_Modulation");
		}

		public EModulationValues GetModulationValue()
		{
			string valueFromUI = GetValueFromUI();
			foreach (EModulationValues _Mode in _Modes)
			{
				// Translated text is used in both directions, so the lookup matches what the popup
				// listed. The first equal string wins.
				if (Values.ModulationAsString(_Mode, useTranslation: true) == valueFromUI)
				{
					return _Mode;
				}
			}
			// Text that matches no modulation gives Modulation_Unknown.
			return EModulationValues.Modulation_Unknown;
		}

		public override void OpenPopupMenuHelper(string currentValue, List<string> list, ref int current)
		{
			foreach (EModulationValues _Mode in _Modes)
			{
				string text = Values.ModulationAsString(_Mode, useTranslation: true);
				if (text == currentValue)
				{
					current = list.Count;
				}
				list.Add(text);
			}
		}
	}
}
