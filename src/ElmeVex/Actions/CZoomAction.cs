/*
 * Action that opens the zoom info panel on the on-screen display when triggered by its command
 * string, remote key or F5.
 */
using System.Text;
using CPC.Loc;
using UIC.Actions;
using UIC.OSD;

namespace ElmeVex.Actions
{
	class CZoomAction : BaseAction
	{
		public CZoomAction()
		{
			_RcKey = "Zoom";
			_BindKey_User = MyKeycode.F5;
		}
		
		public override EAction GetID()
		{
			return EAction.IDZoom;
		}
		
		public override EActionType GetActionType()
		{
			return EActionType.GUIActionsTV;
		}
		
		public override string GetECommandString()
		{
			return "Zoom";
		}
		
		public override string GetCaption()
		{
			return g.GetString("Zoom");
		}

		public override void Execute(ExecuteParam prm)
		{
			OSDManager._m.ShowZoomInfoPanel(true);
		}
	
	}
}
