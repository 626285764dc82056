/*
 * Popup message box panel driven by DlgPanelInitParams. The caption, text, optional OK, cancel and
 * custom buttons, and their handlers all come from those params. Static helpers fill the params
 * and raise the panel on a window, including the exit confirmation, which is skipped when settings
 * allow and nothing is recording.
 */
using NoPCL;
using UIC.PopupDialogs.DlgPanelsMetaParams;

namespace UIC.PopupDialogs
{
	using static CPC.Loc;

	using UIC.DialogPanels;
	using static UIC.PlatformDepended.API;
	using UIC.UIElementModels;

	public class MessageBox:BaseDlgPanel
	{
		private LabelModel _Text;
		DlgPanelInitParams _Params;

		/// <summary>
		/// When set, exit proceeds without asking unless a recording is running.
		/// </summary>
		public static bool _bForceCloseWithoutDialog = false;

		public MessageBox(ContextParams p, DlgPanelInitParams pip) : base(p)
		{
			_Params = pip;

			// The label exists only for non-empty text, and clicking it calls PopupDoCloseOwner2
			// when that is set.
			if (!string.IsNullOrEmpty(_Params.DialogText))
			{
				_Text = new LabelModel(this, Creator.RootGroup, _Params.DialogText, true, true);
				_Text.AddOnClick(
					() =>
					{
						if (pip.PopupDoCloseOwner2 != null)
							pip.PopupDoCloseOwner2();
					});
			}
		}
		public override string GetCaption()
		{
			return _Params.Caption;
		}

		/// <summary>
		/// A Cancel button appears only alongside an OK handler. Returning null means no Cancel
		/// button.
		/// </summary>
		public override string GetCancelCaption()
		{
			return (_Params.PopupOKEvent != null)? CPC.Loc.g.GetString("Button_Cancel") : null;
		}

		public override string GetCustomButtonCaptionOrNull()
		{
			return _Params.PopupCustomText;
		}

		public override EResult DoSelfOK(bool isHardwareKey)
		{
			if (_Params.PopupOKEvent != null) _Params.PopupOKEvent();
			return EResult.Normal;
		}

		/// <summary>
		/// The custom handler runs first, then the base class decides the result.
		/// </summary>
		public override bool DoCustomButton()
		{
			if (_Params.PopupCustomEvent != null) _Params.PopupCustomEvent();
			return base.DoCustomButton();
		}

		/// <summary>
		/// No OK event is set, so the error box shows no Cancel button.
		/// </summary>
		public static void ShowErrorMessageBox(string err, UIC.AppWindows.AppWindow wnd)
		{
			DlgPanelInitParams pip = new DlgPanelInitParams();
			pip.Caption = CPC.Loc.g.GetString("Caption_Error");
			pip.DialogText = err;

			wnd.RaisePopupDlgPanel(LeftSide.ELeftSideMode.MessageBox, pip);
		}

		public static void ShowMessageBox(string caption, string text, SimpleEventHandler okEvent, AppWindows.AppWindow wnd)
		{
			DlgPanelInitParams pip = new DlgPanelInitParams();
			pip.Caption = caption;
			pip.DialogText = text;
			pip.PopupOKEvent = okEvent; 

			wnd.RaisePopupDlgPanel(LeftSide.ELeftSideMode.MessageBox, pip);
		}

		/// <summary>
		/// Closes at once only when the main window has a panel layout, the exit dialog is off or
		/// forced, and nothing is recording. Otherwise it shows a confirmation whose text depends
		/// on whether a recording is running, and confirming closes the application.
		/// </summary>
		public static void CloseApplicationDialog()
		{
			bool isRecordingMode = BaseEngine.RecordProcessID.IsAnyRecording();

			UIC.AppWindows.AppWindow mainWindow = UIC.AppWindows.AppWindowsManager.MainWindow;
			if (mainWindow != null && mainWindow.PanelsLayout != null)
			{
                if ((Options.ExitDialog== false || _bForceCloseWithoutDialog) && !isRecordingMode)
				{
					LifeCycle.MainLifeCycle._m.DoCloseApplication();
					return;
				}
			}

			string text = CPC.Loc.g.GetStringApp(isRecordingMode
			                                     	? "DoYouWishToStopRecordAndExitFromProgTV"
			                                     	: "Do you want to exit from ProgTV");

			DlgPanelInitParams pip = new DlgPanelInitParams();
			pip.Caption = CPC.Loc.g.GetString("Caption_Confirmation");
			pip.DialogText = CPC.Loc.g.GetStringApp(isRecordingMode
			                                     	? "DoYouWishToStopRecordAndExitFromProgTV"
			                                     	: "Do you want to exit from ProgTV");
			pip.PopupOKEvent = delegate
			                   	{
			                   		LifeCycle.MainLifeCycle._m.DoCloseApplication();
			                   	};

			AppWindows.AppWindowsManager.DefaultDialogWindow.RaisePopupDlgPanel(LeftSide.ELeftSideMode.MessageBox, pip);
		}

		public static bool TestErrorMessageText()
		{
			string testString = null;
			if (testString != null)
				MessageBox.ShowErrorMessageBox(testString, AppWindows.AppWindowsManager.DefaultDialogWindow);
			return !string.IsNullOrEmpty(testString);
		}

		public override string GetOKButtonCaptionOrNull()
		{
			return CPC.Loc.g.GetString("Button_OK");
		}
	}
}
