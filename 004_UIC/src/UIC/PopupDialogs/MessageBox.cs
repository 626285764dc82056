/*
 * A popup dialog panel that shows an optional clickable text label and binds its OK, Cancel and
 * custom buttons to callbacks carried in DlgPanelInitParams. Static helpers fill those params and
 * raise the panel on a window in ELeftSideMode.MessageBox. A Cancel caption is produced only when
 * an OK callback exists, so boxes without one show no Cancel text. CloseApplicationDialog either
 * closes the application at once or asks first, depending on the exit option, the force flag and
 * whether a recording is running.
 */
using System.Text;
using UIC.DialogPanels;
using CPC.Loc;
using BaseEngine;
using UIC.LeftSide;
using UIC.PlatformDepended;
using NoPCL;

namespace UIC.PopupDialogs
{
	public class MessageBox : BaseDlgPanel
	{
		/// <summary>
		/// When set, CloseApplicationDialog closes without asking even if the exit dialog option is
		/// on, but only while nothing is recording.
		/// </summary>
		public static bool _bForceCloseWithoutDialog = false;

		UIC.UIElementModels.LabelModel _Text;
		DlgPanelInitParams _Params;
        public MessageBox(ContextParams p, DlgPanelInitParams pip)
            : base(p)
        {
			_Params = pip;
			// The label is created only for non-empty text, so _Text stays null for boxes that
			// carry just a caption.
			if (!string.IsNullOrEmpty(_Params.DialogText))
			{
				_Text = new UIElementModels.LabelModel(this, Creator.RootGroup, _Params.DialogText, true, true, false);
				// Clicking the text runs the params' PopupDoCloseOnwer2 callback when one was
				// supplied.
				_Text.AddOnClick(() => { if (pip.PopupDoCloseOnwer2 != null) pip.PopupDoCloseOnwer2(); });
			}
        }

        public override string GetCaption()
        {
            return _Params.Caption;
        }

		/// <summary>
		/// ShowErrorMessageBox sets no OK callback, so error boxes get null here instead of a
		/// Cancel caption.
		/// </summary>
		public override string GetCancelCaption()
		{
			if (_Params.PopupOKEvent == null)
				return null;
			return g.GetString("Button_Cancel");
		}

        public override string GetCustomButtonCaptionOrNull()
        {
			return _Params.PopupCustomText;
		}

		/// <summary>
		/// Runs the OK callback if present; the result is Normal whether or not a callback ran.
		/// </summary>
		public override EResult DoSelfOK(bool isHardwareKey)
		{
			if (_Params.PopupOKEvent != null)
				_Params.PopupOKEvent();
			return EResult.Normal;
		}
		/// <summary>
		/// The custom callback runs before the base handling, and the base result is what gets
		/// returned.
		/// </summary>
		public override bool DoCustomButton()
		{
			if (_Params.PopupCustomEvent != null)
				_Params.PopupCustomEvent();
			return base.DoCustomButton();
		}

		public static void ShowErrorMessageBox(string err, UIC.AppWindows.AppWindow wnd)
		{
			DlgPanelInitParams i = new DlgPanelInitParams();
			i.Caption = g.GetString("Caption_Error");
			i.DialogText = err;
			wnd.RaisePopupDlgPanel(ELeftSideMode.MessageBox, i);
		}

		public static void ShowMessageBox(
			string caption, string text,
			SimpleEventHandler okEvent,
			AppWindows.AppWindow wnd)
		{
			DlgPanelInitParams i = new DlgPanelInitParams();
			i.Caption = caption;
			i.DialogText = text;
			i.PopupOKEvent = okEvent;
			wnd.RaisePopupDlgPanel(ELeftSideMode.MessageBox, i);
		}

		public static void CloseApplicationDialog()
		{
			// Recording state decides both whether an immediate exit is allowed and which
			// confirmation text is shown.
			bool record = BaseEngine.RecordProcessID.IsAnyRecording();

			UIC.AppWindows.AppWindow wnd = UIC.AppWindows.AppWindowsManager.MainWindow;
			// Immediate close needs all three: panels exist, the exit dialog is off or forced, and
			// nothing records; for example, with recording active the code always falls through to
			// the confirmation.
			if (wnd != null && wnd.PanelsLayout != null)//если панели с контентами созданы:
				if (!Options.ExitDialog || _bForceCloseWithoutDialog)
					if (!record)
					{
						LifeCycle.MainLifeCycle._m.DoCloseApplication();
						return;
					}
			g.GetStringApp(record ? "DoYouWishToStopRecordAndExitFromProgTV" : "Do you want to exit from ProgTV");
			DlgPanelInitParams p = new DlgPanelInitParams();
			p.Caption = g.GetString("Caption_Confirmation");
			p.DialogText = g.GetStringApp(record ? "DoYouWishToStopRecordAndExitFromProgTV" : "Do you want to exit from ProgTV");
			// Confirming runs the same close call as the immediate branch above.
			p.PopupOKEvent = () => { LifeCycle.MainLifeCycle._m.DoCloseApplication(); };
			AppWindows.AppWindowsManager.DefaultDialogWindow.RaisePopupDlgPanel(ELeftSideMode.MessageBox, p);
		}


		public static bool TestErrorMessageText()
		{
			string err = null;
			if (err != null)
				ShowErrorMessageBox(err, AppWindows.AppWindowsManager.DefaultDialogWindow);

			return !string.IsNullOrEmpty(err);
		}

		public override string GetOKButtonCaptionOrNull()
		{
			return g.GetString("Button_OK");
		}
	}
}
