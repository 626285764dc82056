/*
 * Combo box model for choosing the source provider a channel belongs to. The choices are the
 * providers with the channel's tuner type, and the shown value is the provider found for the
 * channel's id. UpdateChannel assigns the chosen provider's short id to the channel when it
 * differs from that provider.
 */
using System.Collections.Generic;
using BaseTypes;
using CPC;
using Providers;
using UIC.DialogPanels;

namespace UIC.UIElementModels.ComboBox
{
	internal class ListOfSources : BaseModel
	{
		public Channel _Channel;

		private Provider _Provider;

		private List<Provider> _ProviderList = new List<Provider>();

		public ListOfSources(BaseDlgPanel context, Channel ch)
			: base(context)
		{
			TvSourcesManager._m.PublicGetProviders(_ProviderList);
			for (int i = 0; i < _ProviderList.Count; i++)
			{
				if (ch.m_TunerType != _ProviderList[i].GetTunerType())
				{
					// Decrementing i makes the loop recheck the item that shifted into this slot.
					_ProviderList.RemoveAt(i--);
					continue;
				}
			}
			_Provider = TvSourcesManager._m.FlexyFindProviderForChannelID(ch.m_ID, ch.m_TunerType);
			_Channel = ch;
			CreateView(context);
			SetMinWidthID(ESetMinWidthIDParam.TextBoxLongWidth);
		}

		protected override string GetValue()
		{
			return _Provider.GetCaption();
		}

		protected override string GetValueName()
		{
			return "src";
		}

		protected override string GetCaption()
		{
			return Loc.g.GetString("Source");
		}

		public void OnSelectChannel(Channel ch)
		{
			_Provider = TvSourcesManager._m.FlexyFindProviderForChannelID(ch.m_ID, ch.m_TunerType);
			UpdateValue();
		}

		public bool UpdateChannel()
		{
			string valueFromUI = GetValueFromUI();
			foreach (Provider _Provider in _ProviderList)
			{
				if (!(valueFromUI == _Provider.GetCaption()))
				{
					continue;
				}
				// A reference comparison: picking the provider already found returns false without
				// writing.
				if (this._Provider == _Provider)
				{
					return false;
				}
				_Channel.SetShortProviderID(_Provider.GetShortProviderID(), _Provider.GetTunerType());
				return true;
			}
			// No provider caption matches the UI text, so nothing is written.
			return false;
		}

		public override void OpenPopupMenuHelper(string currentValue, List<string> list, ref int current)
		{
			foreach (Provider _Provider in _ProviderList)
			{
				string caption = _Provider.GetCaption();
				if (caption == currentValue)
				{
					current = list.Count;
				}
				list.Add(caption);
			}
		}
	}
}
