/*
 * Defines three channel actions built on CChAction and one list-selection action built on
 * BaseAction. The three channel actions differ only in the child-channel mode set in their
 * constructors and in their ID, command string and localized caption. The list action is internal,
 * usable by the scheduler, and selects a channel list named by its string parameter.
 */
using System;
using UIC.Actions;

namespace ElmeVex.Actions
{
	class CChNewAction : CChAction
	{
        public CChNewAction() : base()
        {
            // This mode is the only behavioural difference between the three CCh actions here.
            m_SetChannelType = BaseEngine.ESetChildChannelMode.cpBackground2;
        }
        public override EAction GetID()
		{
			// IDs 50, 51, 52 and 48 are cast straight to EAction and are distinct across these
			// four actions.
			return (EAction)50;
		}
		public override String GetECommandString()
		{
			return "ChNew";
		}
		public override String GetCaption()
		{
			return IxroTor.Tools.PLoc.P.GetString("ActionChangeChannelNew");
		}
	}
	class CChBackgroundAction2 : CChAction
	{
        public CChBackgroundAction2() : base()
        {
            // This uses cpBackground, while CChNewAction uses cpBackground2.
            m_SetChannelType = BaseEngine.ESetChildChannelMode.cpBackground;
        }

        public override EAction GetID()
		{
			return (EAction)51;
		}
		public override String GetECommandString()
		{
			return "ChBg";
		}
		public override String GetCaption()
		{
			return IxroTor.Tools.PLoc.P.GetString("ActionChangeChannelBg");
		}
	}
	class CChBackgroundRecordAction : CChAction
	{
        public CChBackgroundRecordAction() : base()
        {
            m_SetChannelType = BaseEngine.ESetChildChannelMode.cpRecord;
        }
        public override EAction GetID()
		{
			return (EAction)52;
		}
		public override String GetECommandString()
		{
			return "ChBgRecord";
		}
		public override String GetCaption()
		{
			return IxroTor.Tools.PLoc.P.GetString("ActionChangeChannelRecordBg");
		}

	}
	class CSetChannelListAction : BaseAction
	{
		public CSetChannelListAction()
			: base()
		{
		}

		public override EAction GetID()
		{
			return (EAction)48;
		}
		public override EActionType GetActionType()
		{
			return EActionType.atInternal;
		}

		public override String GetECommandString()
		{
			return "SetChannelList";
		}
		public override String GetCaption()
		{
			return IxroTor.Tools.PLoc.P.GetString("ActionSetChannelList");
		}
		public override String GetParamHint()
		{
			return IxroTor.Tools.PLoc.P.GetString("ActionHintSetChannelList");
		}
		public override EParamType GetParamType()
		{
			// A string-select parameter, so Execute reads its value from prm.String.
			return BaseAction.EParamType.ptStringSelect;
		}
		public override bool IsSchedulerAction()
		{
			return true;
		}

		public override void Execute(ExecuteParam prm)
		{
			// Passes the parsed string and true to SelectList on the shared ChannelList._m
			// instance, then stores its success flag in prm.BoolResult.
			prm.BoolResult = ChList.ChannelList._m.SelectList(ParseStrParam(prm.String), true);
		}
	}
}
