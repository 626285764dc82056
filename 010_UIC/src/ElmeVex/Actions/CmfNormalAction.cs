using System.Text;
using static ElmeVex.PLoc;
using UIC;
using UIC.Actions;

namespace ElmeVex.Actions
{
    /// <summary>
    /// Common command with text "Normal" and no default shortcut keys.
    /// </summary>
    class CmfNormalAction : BaseAction
    {
        public CmfNormalAction()
        {
          
        }

        public override EAction GetID()
        {
            return EAction.aCommonCmfNormal;
        }

        public override string GetECommandString()
        {
            return "Normal";
        }

        public override string GetCaption()
        {
            return P.GetString("ActionNormal");
        }

        public override void Execute(ExecuteParam prm)
        {
            // Sets Normal without checking the current mode, so running it when already Normal
            // repeats the same request.
            UIApi._m.ActionList_SetMainWindowMode(EMainFormMode.Normal);
        }

        public override EActionType GetActionType()
        {
            return EActionType.Common;
        }
    }
}
