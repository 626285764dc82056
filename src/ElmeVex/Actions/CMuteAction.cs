/*
 * Defines the Mute action, bound to the mute key and usable from the scheduler. Execute reads its
 * text parameter as on, off or anything else, and calls SetVolume2 with the unchanged current
 * volume plus a flag: true for on, false for off, otherwise the inverse of the current Mute
 * option. If the OSD manager's volume call returns true, BoolResult is cleared.
 */
using System;
using System.Text;
using CPC;
using CPC.Actions;
using CPC.Scanner;
using CPC.DB;
using CPC.Devices;
using CPC.EPG;
using CPC.Loc;

namespace ElmeVex.Actions
{
    class CMuteAction : BaseAction
    {
        public CMuteAction() 
        {
            _RcKey = "Mute";
            _BindKey_User = CPC.Actions.MyKeycode.KEY_MUTE;
        }

        public override CPC.Actions.EAction GetID()
        {
            return CPC.Actions.EAction.T_Action_Mute;
        }

        public override CPC.Actions.EActionType GetActionType()
        {
            return CPC.Actions.EActionType.ACTTYPE_MyMain;
        }

        public override string GetECommandString()
        {
            return "Mute";
        }

        public override String GetCaption()
        {
            return g.GetString("Action_Mute");
        }

        public override String GetParamHint()
        {
            return PLoc.P.GetString("ActionHintMute");
        }

        public override CPC.Actions.BaseAction.EParamType GetParamType()
        {
            // The on/off switch parameter type matches the two words that Execute recognises.
            return EParamType.ETYPE_onswitch;
        }

        public override bool IsSchedulerAction()
        {
            return true;
        }

        public override void Execute(CPC.Actions.BaseAction.ExecuteParam prm)
        {
            // Matching is case-insensitive, so "ON" counts as on; an empty or other string
            // toggles, e.g. Mute true gives false.
            if (prm.String.ToLower() == "on")
                ActionsHelperFunctions.SetVolume2(CpcEnginesOptions.Volume, true);
            else if (prm.String.ToLower() == "off")
                ActionsHelperFunctions.SetVolume2(CpcEnginesOptions.Volume, false);
            else
                ActionsHelperFunctions.SetVolume2(CpcEnginesOptions.Volume, !CpcEnginesOptions.Mute);

            //если нужно показать OSD volume используем это
            if (UIApi.m_pOsdManager.Actions_ShowVolume(this))
                prm.BoolResult = false;
        }
    }
}
