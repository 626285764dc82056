/*
 * Combo box model for choosing the guide source alias a channel uses. The choices are a blank
 * entry followed by the short aliases from the guide relations, and the shown value is the
 * channel's alias in short form. SetToChannel writes a changed choice back through the relations,
 * using the id looked up for the chosen short alias.
 */
using System.Collections.Generic;
using BaseTypes;
using CPC;
using UIC.DialogPanels;

namespace UIC.UIElementModels.ComboBox
{
	internal class ChannelEpgRelation : BaseModel
	{
		public Channel _Channel;

		public List<string> _Aliases = new List<string>();

		public ChannelEpgRelation(BaseDlgPanel context, Channel ch)
			: base(context)
		{
			_Channel = ch;
			EPG.EpgInstance.g_Relations.RefreshShortNames(ch.m_ID.m_DevID);
			// The leading empty entry is the no-alias choice. When it is the only entry, the
			// control is hidden.
			_Aliases.Add("");
			_Aliases.AddRange(EPG.EpgInstance.g_Relations.GetEpgAliases().ToArray());
			CreateView(context);
			SetMinWidthID(ESetMinWidthIDParam.TextBoxLongWidth);
			if (_Aliases.Count == 1)
			{
				SetVisible(bVisible: false);
			}
		}

		protected override string GetValue()
		{
			return EPG.EpgInstance.g_Relations.GetShortAlias(_Channel.m_EpgAlias);
		}

		protected override string GetValueName()
		{
			return "EPG";
		}

		protected override string GetCaption()
		{
			return Loc.g.GetString("Select guide source");
		}

		public void OnSelectChannel(Channel ch)
		{
			_Channel = ch;
			UpdateValue();
		}

		public bool SetToChannel(Channel ch)
		{
			string shortAlias = EPG.EpgInstance.g_Relations.GetShortAlias(ch.m_EpgAlias);
			// The comparison uses the channel passed in, not the stored one, so the caller decides
			// which channel receives the choice.
			string valueFromUI = GetValueFromUI();
			if (shortAlias != valueFromUI)
			{
				EPG.EpgInstance.g_Relations.Set3(ch, EPG.EpgInstance.g_Relations.GetIdForShortAlias(GetValueFromUI()), EChangesSourceType.ListME);
				return true;
			}
			return false;
		}

		public override void OpenPopupMenuHelper(string currentValue, List<string> list, ref int current)
		{
			list.AddRange(_Aliases);
			// Gives -1 when the current text is not one of the aliases.
			current = _Aliases.IndexOf(currentValue);
		}
	}
}
