/*
 * Opens the OSD zoom info panel only when ZoomIn.IsPossibleVideoActions allows video actions and
 * an OSD exists; it does not change any zoom value itself.
 */
using System.Text;
using CPC.Engines;
using UIC.OSD;

namespace UIC.Actions.Items
{
	public class Zoom : BaseAction
	{
		public Zoom()
		{
			_RcKey = "Zoom";
			_BindKey_User = MyKeycode.Z;
		}


		public override EAction GetID()
		{
			return EAction.Zoom;
		}

		public override EActionType GetActionType()
		{
			return EActionType.Video;
		}

		public override string GetECommandString()
		{
			return "Zoom";
		}

		public override string GetCaption()
		{
			return CPC.Loc.g.GetString("Zoom");
		}



		public override void Execute(ExecuteParam prm)
		{
			if (ZoomIn.IsPossibleVideoActions())
			{
				if (ActionsWindow.OSD != null)
					ActionsWindow.OSD.ShowZoomInfoPanel(true);
			}
		}

		
	}


}
