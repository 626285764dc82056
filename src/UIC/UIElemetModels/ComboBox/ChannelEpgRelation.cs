/*
 * Combo-box model for picking which EPG alias a channel's guide comes from. The constructor
 * refreshes short names for the channel's device and builds the choices as an empty entry followed
 * by every known alias, hiding the control when only the empty entry exists. GetValue shows the
 * channel's alias in short form, and SetToChannel writes the UI choice back through the relations
 * table only when it differs.
 */
using System.Collections.Generic;
using UIC.LeftMenuPages;
using BaseTypes;
using EPG;
using CPC.Loc;

namespace UIC.UIElemetModels.ComboBox
{
	class ChannelEpgRelation : BaseModel
	{
		public Channel _Channel;
		public List<string> _Aliases = new List<string>();

		public ChannelEpgRelation(LeftMenuPageModelContext context, Channel ch) : base(context)
		{
			_Channel = ch;
			EpgInstance.g_Relations.RefreshShortNames(ch.m_ID.m_DevID);
			// The empty first entry lets the user clear the relation, and makes a count of 1 mean
			// no aliases were found.
			_Aliases.Add("");
			_Aliases.AddRange(EpgInstance.g_Relations.GetEpgAliases().ToArray());

			CreateView(context);
			SetMinWidthID(ESetMinWidthIDParam.TextBoxLongWidth);
			if(_Aliases.Count == 1)
				SetVisible(false);
		}
		protected override string GetValue()
		{
			return EpgInstance.g_Relations.GetShortAlias(_Channel.m_EpgAlias);
		}
		protected override string GetValueName()
		{
			return "EPG";
		}
		protected override string GetCaption()
		{
			return g.GetString("Select guide source");
		}

		public void OnSelectChannel(Channel ch)
		{
			_Channel = ch;
			UpdateValue();
		}

		public bool SetToChannel(Channel ch)
		{
			var epg = EpgInstance.g_Relations.GetShortAlias(ch.m_EpgAlias);
			var uiepg = GetValueFromUI();
			if(epg != uiepg)
			{
				// The short alias chosen in the UI is turned back into an id before it is stored.
				EpgInstance.g_Relations.Set3(ch, EpgInstance.g_Relations.GetIdForShortAlias(GetValueFromUI()), EChangesSourceType.ChannelsListEdit2, true);
				return true;
			}
			return false;
		}

		public override void OpenPopupMenuHelper(string currentValue, List<string> list, ref int current)
		{
			list.AddRange(_Aliases);
			// IndexOf gives -1 when the current value is not among the aliases.
			current = _Aliases.IndexOf(currentValue);
		}
	}
}
