/*
 * Defines a system action that sets the main window to normal mode whatever its current mode,
 * unlike the toggling fullscreen action.
 */
using System.Text;
using static ElmeVex.PLoc;
using UIC;
using PritaRio.Actions;

namespace ElmeVex.Actions
{
    class CmfNormalAction : CAction
    {
        public CmfNormalAction()
        {
            m_ActionType = EActionType.System;
        }

        public override string GetSaveName()
        {
            return "Normal";
        }

        public override string GetCaption()
        {
            return P.GetString("ActionNormal");
        }

        public override object Execute(string cmd)
        {
            UIApi._m.ActionList_SetMainWindowMode(EMainFormMode.Normal);
            // Returns true without reading the window mode back.
            return true;
        }
    }
}
