/*
 * Hosts one UIC dialog panel in a WinForms dialog. The nested Host builds the panel model through
 * DlgPanelsFactory inside a content panel, and RefreshData copies the model's caption and button
 * texts onto the form and its OK, Cancel and custom buttons. Given a right side mode, the form
 * widens and builds its own AppWindow, whose UicRightSideManager fills the right part. Button
 * clicks go to the model, whose answer decides whether the form closes. The form registers with
 * UicDialogsManager when created and undoes that registration and its hooks when closed.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using ChList;
using UIC.AppWindows;
using UIC.DialogPanels;
using UIC.LeftSide;
using UIC.RightSide;
using IOnChangeSelectedChannel = UIC.DialogPanels.ChListDlgPanels.ChannelProperies.IOnChangeSelectedChannel;

namespace ElmeVex.CD.UICWrapper
{
	/// <summary>
	/// A dialog window showing one UIC dialog panel (a left side mode) with OK and Cancel; given a
	/// right side mode, the window's right side beside it (its own UIC window and right-side manager).
	/// </summary>
	public class UicDialogWrapperForm : IxroTor.NotMainBaseForm, IBaseUicDialog, IOnChangeSelectedChannel
	{
		readonly ELeftSideMode _Mode;
		readonly DlgPanelInitParams _Imps;
		readonly Host _Host;
		readonly Panel _Buttons = new Panel();
		readonly Button _OK = new Button();
		readonly Button _Cancel = new Button();
		readonly Button _Custom = new Button();
		readonly AppWindow _Window;

		/// <summary>The panel model made by DlgPanelsFactory; empty when the mode has none.</summary>
		class Host : UicDialogPanelBase, UIC.UIElementModels.UIElementModelsViewCreator.IButtonsControl
		{
			readonly UicDialogWrapperForm _Owner;
			BaseDlgPanel _Model;
			/// <summary>
			/// Set on each refresh: true when the factory gives no panel for the mode, in which
			/// case an empty BaseDlgPanel keeps ModelContext usable.
			/// </summary>
			internal bool IsEmpty;

			public Host(UicDialogWrapperForm owner, Control parent) : base(8, parent)
			{
				_Owner = owner;
			}

			internal override BaseDlgPanel ModelContext { get { return _Model; } }

			protected override void RefreshDataImp()
			{
				var cp = new DlgPanelsFactory.CreateParams(_Owner._Mode, _Owner._Imps, null, _Creator, AppWindowsManager.CurrentWindow, false, 0);
				_Model = DlgPanelsFactory.Create(cp, _Owner._Imps);
				IsEmpty = _Model == null;
				if (IsEmpty)
					_Model = new BaseDlgPanel(cp.cp);
			}

			Button GetButton(ELeftSideDialogButton btn)
			{
				// Maps the model's button IDs to the form's three buttons; any other ID gives
				// null, which both setters ignore.
				return btn == ELeftSideDialogButton.OK ? _Owner._OK : btn == ELeftSideDialogButton.Cancel ? _Owner._Cancel : btn == ELeftSideDialogButton.Custom ? _Owner._Custom : null;
			}

			public void SetButtonVisible(ELeftSideDialogButton btn, bool visible)
			{
				Button b = GetButton(btn);
				if (b != null)
					b.Visible = visible;
			}

			public void SetButtonText(ELeftSideDialogButton btn, string text)
			{
				Button b = GetButton(btn);
				if (b != null)
					b.Text = text;
			}
		}

		public UicDialogWrapperForm(ELeftSideMode mode, DlgPanelInitParams imps)
			: this(mode, imps, ERightSideMode.NoneNone)
		{
		}

		public UicDialogWrapperForm(ELeftSideMode mode, DlgPanelInitParams imps, ERightSideMode right)
		{
			_Mode = mode;
			_Imps = imps ?? new DlgPanelInitParams();
			// popup panels (password, open URL, learn key) close their owner through this
			_Imps.PopupDoCloseOwner2 += Close;
			Name = "UicDialog_" + mode;
			StartPosition = FormStartPosition.CenterParent;
			ShowInTaskbar = false;
			MinimizeBox = false;
			// With a right side the form is twice as wide: 420 for the panel and 420 beside it.
			ClientSize = new Size(right == ERightSideMode.NoneNone ? 420 : 840, 480);

			_Buttons.Dock = DockStyle.Bottom;
			_Buttons.Height = 36;
			// as wide as the form, so the right-anchored buttons keep their place
			_Buttons.Width = ClientSize.Width;
			// The buttons sit right to left with 8 pixels between them: at width 420, Cancel
			// starts at 332, OK at 244 and the custom button at 156.
			_Cancel.SetBounds(ClientSize.Width - 88, 6, 80, 24);
			_OK.SetBounds(ClientSize.Width - 176, 6, 80, 24);
			_Custom.SetBounds(ClientSize.Width - 264, 6, 80, 24);
			_OK.Anchor = _Cancel.Anchor = _Custom.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			_Buttons.Controls.Add(_OK);
			_Buttons.Controls.Add(_Cancel);
			_Buttons.Controls.Add(_Custom);
			_OK.Click += OK_Click;
			_Cancel.Click += Cancel_Click;
			_Custom.Click += Custom_Click;

			var content = new Panel();
			content.Dock = DockStyle.Fill;
			Controls.Add(content);
			// The button strip is added last, so it docks first at the bottom and the content
			// fills what is left.
			Controls.Add(_Buttons);
			if (right != ERightSideMode.NoneNone)
			{
				content.Dock = DockStyle.Left;
				content.Width = 420;
				var place = new Panel();
				place.Dock = DockStyle.Fill;
				Controls.Add(place);
				// Bringing the right place to front makes it dock last, so it fills the space
				// between the left-docked content and the button strip.
				place.BringToFront();
				_Window = new AppWindow(MultiAppWindow.GetWindowClassID(AppWindowsManager.CurrentWindow, mode, right, _Imps));
				_Window.LeftSideManager = new LeftSideManager(_Window);
				_Window.PanelsLayout = new PanelsLayoutManager(_Window);
				_Window.RightSideManager = new UicRightSideManager(_Window, place);
				// its panels open their dialogs as the main window's do
				_Window.SwitchModeHook += UicDialogsManager._m.SwitchModeHookProc;
			}
			_Host = new Host(this, content);
			RefreshData();
			if (_Window != null)
				_Window.RightSideManager.SetMode(right, _Imps);

			AfterInitializeComponent();
			UicDialogsManager._m.AttachDialog(this);
		}

		public void RefreshData()
		{
			_Host.RefreshData();
			BaseDlgPanel m = _Host.ModelContext;
			Text = m.GetCaption();
			_OK.Text = m.GetOKButtonCaptionOrNull() ?? CPC.Loc.g.GetString("Button_OK");
			_Cancel.Text = m.GetCancelCaption() ?? CPC.Loc.g.GetString("Button_Cancel");
			// the panel's own third button (Scan, Update, Apply...)
			_Custom.Text = m.GetCustomButtonCaptionOrNull();
			// The custom button is hidden whenever its text reads back empty, which also covers a
			// null caption.
			_Custom.Visible = _Custom.Text != "";
			_Buttons.Visible = m.IsNeedButtons();
		}

		public ELeftSideMode GetLeftSizeMode()
		{
			return _Mode;
		}

		public void Close(DialogResult result)
		{
			DialogResult = result;
			Close();
		}

		public void OnChangeSelectedChannel(Node selected, bool before_close)
		{
			var m = _Host.ModelContext as IOnChangeSelectedChannel;
			if (m != null)
				m.OnChangeSelectedChannel(selected, before_close);
		}

		protected override void OnShown(EventArgs e)
		{
			base.OnShown(e);
			// A mode with no panel still opens, then closes at once as Cancel.
			if (_Host.IsEmpty)
				Close(DialogResult.Cancel);
		}

		void OK_Click(object sender, EventArgs e)
		{
			// Only a Normal result closes the form with OK; any other result leaves the dialog
			// open.
			if (_Host.ModelContext.DoSelfOK(false) == BaseDlgPanel.EResult.Normal)
				Close(DialogResult.OK);
		}

		void Custom_Click(object sender, EventArgs e)
		{
			// false: nothing more to do here (skip, message box choice)
			if (!_Host.ModelContext.DoCustomButton())
				Close(DialogResult.Cancel);
		}

		void Cancel_Click(object sender, EventArgs e)
		{
			// The model hears OnCancel before the form closes as Cancel.
			_Host.ModelContext.OnCancel();
			Close(DialogResult.Cancel);
		}

		protected override void OnFormClosed(FormClosedEventArgs e)
		{
			// Undoes what the constructor attached (the manager registration, the popup close
			// handler and the right-side window's hook) and lets the panel and the window release
			// their views.
			UicDialogsManager._m.DetachDialog(this);
			_Imps.PopupDoCloseOwner2 -= Close;
			_Host.BeforeDestroy();
			if (_Window != null)
			{
				_Window.OnClose();
				_Window.SwitchModeHook -= UicDialogsManager._m.SwitchModeHookProc;
			}
			base.OnFormClosed(e);
		}
	}
}
