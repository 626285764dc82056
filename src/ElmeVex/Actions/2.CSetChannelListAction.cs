/*
 * Scheduler-usable action that switches the active channel list. Execute parses prm.String with
 * ParseStrParam, hands the result to the channel list's SelectList, and stores the returned
 * success flag in BoolResult.
 */
using System;
using BaseSettings;
using BaseTypes;
using IxroTor;
using UIC;
using UIC.Actions;
using UIC.OSD;

namespace ElmeVex.Actions
{
	class CSetChannelListAction : BaseAction
	{
		public CSetChannelListAction ()
			: base ()
		{
		}

		public override EAction GetID () { return EAction.SetChannelList; }
		public override EActionType GetActionType () { return EActionType.ChangeChannel; }

		public override string GetECommandString () { return "SetChannelList"; }

		public override string GetCaption ()
		{
			return IxroTor.Tools.PLoc.P.GetString ("ActionSetChannelList");
		}

		public override string GetParamHint ()
		{
			return IxroTor.Tools.PLoc.P.GetString ("ActionHintSetChannelList");
		}
		public override EParamType GetParamType ()
		{
			return EParamType.ChannelList;
		}
		public override bool IsSchedulerAction ()
		{
			return true;
		}
		public override void Execute (ExecuteParam prm)
		{
			prm.BoolResult = ChList.ChannelList._m.SelectList (ParseStrParam (prm.String), true);
		}
	}
}
