/*
 * Variant of the learn-key popup that hides the OK button and labels the cancel button OK. After a
 * key is learned, it runs the caller's OK callback.
 */
using CPC.Loc;
using UIC.Actions;
namespace UIC.PopupDialogs
{
	internal class PopupLearnKeyDlg2 : PopupLearnKeyDlg
	{
		private NoPCL.SimpleEventHandler OKEvent;

		public PopupLearnKeyDlg2(DialogParams p)
			: base(p)
		{
			OKEvent = p.OKEvent;
		}

		public override string GetCancelCaption()
		{
			return Loc.g.GetString("Button_OK");
		}

		public override string GetOKButtonCaptionOrNull()
		{
			return null;
		}

		public override string GetCaption()
		{
			return Loc.g.GetString("Wait for an Event");
		}

		protected override void UIAfterApplyKey()
		{
			if (OKEvent != null)
			{
				OKEvent();
			}
		}

		/// <summary>
		/// Returns true without calling the base, so cancelling here does not clear the existing
		/// binding.
		/// </summary>
		public override bool OnCancel()
		{
			return true;
		}
	}
}
