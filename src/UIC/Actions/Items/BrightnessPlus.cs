/*
 * Two video actions that step the brightness colour parameter up or down by one step per
 * execution. Each binds an OS brightness key and a user D-pad key and reports the Video action
 * type. Each acts only when ZoomIn.IsPossibleVideoActions allows video actions and the colours
 * controller returns a brightness parameter; otherwise the key press does nothing.
 */
using System.Text;
using CPC.Engines;
using UIC.OSD;

namespace UIC.Actions.Items
{
	public class BrightnessPlus : BaseAction
	{

		public BrightnessPlus()
		{
			_BindKey_OS = MyKeycode.BrightnessUp;
			_BindKey_User = MyKeycode.DPAD_UP;
			_RcKey = "Brightness+";
		}

		public override string GetCaption()
		{
			return CPC.Loc.g.GetString("Brightness") + " +";
		}


		public override EAction GetID()
		{
			return EAction.BrightnessPlus;
		}

		public override EActionType GetActionType()
		{
			return EActionType.Video;
		}

		public override string GetECommandString() { return "BrightnessPlus"; }


		public override void Execute(ExecuteParam prm)
		{
			if (ZoomIn.IsPossibleVideoActions())
			{
				UIC.Managers.VideoColorsController.ColorParameter bright = 
					UIC.Managers.VideoColorsController.GetBrightnessColorParameter();
				// Null means no brightness parameter is available, and the press is ignored
				// without an error sound.
				if (bright != null)
				{
					bright.DoIncStep();
				}
			}
		}
	}



	public class BrightnessMinus : BaseAction
	{

		public BrightnessMinus()
		{
			_BindKey_OS = MyKeycode.BrightnessDown;
			_BindKey_User = MyKeycode.DPAD_DOWN;
			_RcKey = "Brightness-";
		}

		public override string GetCaption()
		{
			return CPC.Loc.g.GetString("Brightness") + " -";
		}


		public override EAction GetID()
		{
			return EAction.BrightnessMinus;
		}

		public override EActionType GetActionType()
		{
			return EActionType.Video;
		}

		public override string GetECommandString() { return "BrightnessMinus"; }

		public override void Execute(ExecuteParam prm)
		{
			if (ZoomIn.IsPossibleVideoActions())
			{
				UIC.Managers.VideoColorsController.ColorParameter bright =
					UIC.Managers.VideoColorsController.GetBrightnessColorParameter();
				if (bright != null)
				{
					bright.DoDecStep();
				}
			}
		}
	}
}
