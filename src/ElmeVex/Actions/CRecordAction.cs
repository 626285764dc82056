/*
 * Toggles recording on the current graph by running other actions through their aliases. It starts
 * a recording when none is running and stops it otherwise. It reports itself as a scheduler action
 * bound to the R key.
 */
using BaseEngine;
using Languages;
using UIC;
using UIC.Actions;
using UIC.Actions.Items;

namespace ElmeVex.Actions
{
	internal class CRecordAction : BaseAction
	{
		#region Constructors

        public CRecordAction()
        {
          _RcKey = "Record";
          _BindKey_User = MyKeycode.R;
        }

		#endregion


		#region CActionBase Members

	  public override EAction GetID()
        {
            return EAction.ekRecord;
        }

      public override EActionType GetActionType()
      {
        return EActionType.ActBasic;
      }

        public override string GetECommandString()
        {
            return "Record";
        }

        public override string GetCaption()
        {
            return CPC.Loc.g.GetString("Action_Record");
        }

		public override bool IsSchedulerAction()
		{
			return true;
		}
        public override string GetParamHint()
        {
            return PLoc.P.GetString("ActionHintStartRecording");
        }


        public override bool IsImportantCommandLineAction()
        {
            return true;
        }

        /// <summary>
        /// The outcome goes in prm.BoolResult. An invalid graph gives false without running
        /// anything; otherwise the result is whatever the aliased action returns. prm.String is
        /// passed on only to StartRecord, while StopRecord always gets an empty parameter.
        /// </summary>
        public override void Execute(ExecuteParam prm)
        {
            if (UIApi._m.ActionList_GetCurrentGraph().ID.IsInvalid)
                prm.BoolResult = false;
            else if (UIApi._m.ActionList_GetCurrentGraph().IsAnyRecordingInGraph() == null)
                prm.BoolResult = ActionsManager._m.ExecuteByAlias("StartRecord", prm.String);
            else
                prm.BoolResult = ActionsManager._m.ExecuteByAlias("StopRecord", "");
        }

        #endregion Interface methods

    }
}
