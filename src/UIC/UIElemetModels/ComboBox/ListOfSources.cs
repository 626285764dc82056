/*
 * Combo-box model for choosing which source provider a channel belongs to. It fetches all source
 * providers, keeps those whose tuner type equals the channel's, and looks up the channel's current
 * provider. UpdateChannel matches the chosen caption against the kept providers and, if it names a
 * different one, moves the channel to that provider's short ID and tuner type.
 */
using System.Collections.Generic;
using UIC.LeftMenuPages;
using BaseTypes;
using ChList;
using CPC.Loc;
using Providers;

namespace UIC.UIElemetModels.ComboBox
{
	class ListOfSources : BaseModel
	{
		public Channel _Channel;
		Provider _Provider;
		private List<Provider> _ProviderList = new List<Provider>();

		public ListOfSources(LeftMenuPageModelContext context, Channel ch) : base(context)
		{
			TvSourcesManager._m.PublicGetProviders(_ProviderList, EGetProvidersType.Source);
			for(var ii = 0; ii < _ProviderList.Count; ii++)
			{
				if(ch.m_TunerType != _ProviderList[ii].GetTunerType())
				{
					// ii-- cancels the loop's increment so the element shifted into slot ii is
					// checked as well.
					_ProviderList.RemoveAt(ii--);
				}
			}
			_Provider = TvSourcesManager._m.FlexyFindProviderForChannelID(ch.m_ID, ch.m_TunerType, TvSourceItem.EObjectFindMode.GetMeOrParentOrOtherChild);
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
			return g.GetString("Source");
		}


		public void OnSelectChannel(Channel ch)
		{
			_Provider = TvSourcesManager._m.FlexyFindProviderForChannelID(ch.m_ID, ch.m_TunerType, TvSourceItem.EObjectFindMode.GetMeOrParentOrOtherChild);
			UpdateValue();
		}

		public bool UpdateChannel()
		{
			var cCaption = GetValueFromUI();
			// Captions are compared as text, so when two providers share a caption the first one
			// in the list is used.
			foreach(var pr in _ProviderList)
			{
				if(cCaption == pr.GetCaption())
				{
					// Reference comparison: choosing the provider already in use reports no
					// change.
					if(_Provider == pr)
						return false;
					_Channel.SetShortProviderID(pr.GetShortProviderID(), pr.GetTunerType());
					return true;
				}
			}
			// A caption that matches no kept provider also reports no change.
			return false;
		}

		public override void OpenPopupMenuHelper(string currentValue, List<string> list, ref int current)
		{ 
			foreach(var pr in _ProviderList)
			{
				var n = pr.GetCaption();
				if(n == currentValue)
					current = list.Count;
				list.Add(n);
			}
		}
	}
}
