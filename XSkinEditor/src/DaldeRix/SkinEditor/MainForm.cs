/*
 * Runs the skin editor window: once shown it loads a skin application, hosts the chosen forms in
 * FormHost tabs, and lets the property grid edit the component selected in the shown tab. Opening
 * an application, starting a new skin and opening a skin file all go through CreateHosts, which
 * passes the hosts or the failure to a callback that resets each form's look and installs the
 * hosts with SetHosts. _hosts, _appInfo, _skinInfo, _skinFileName and _needSave hold the editor's
 * state, and SetNeedSave keeps the title in step with the last two. The open, new-skin and close
 * actions first pass ConfirmDiscard, which may save.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using DaldeRix.Skins;
using DaldeRix.SkinEditor.Design;

namespace DaldeRix.SkinEditor
{
	/// <summary>
	/// The editor window. It opens a skin application (found beside the editor or chosen by the
	/// user), shows its forms in design mode, one tab each, and edits their skin properties.
	/// </summary>
	public class MainForm : System.Windows.Forms.Form
	{
		#region Fields ---------------------

		/// <summary>
		/// Bounds of the saved screenshot in pixels; they match the 256 x 196 picture box of
		/// InfoDialog.
		/// </summary>
		const int SCREENSHOT_WIDTH = 256;
		const int SCREENSHOT_HEIGHT = 196;

		SkinAppInfo _appInfo;
		/// <summary>
		/// Starts empty rather than null, so the loops over it and the Length check in
		/// EnableSkinMenus work before any skin exists.
		/// </summary>
		FormHost[] _hosts = new FormHost[0];
		SkinInfo _skinInfo = new SkinInfo();
		/// <summary>
		/// Null until a skin is opened or saved; while null, Save acts as Save As.
		/// </summary>
		string _skinFileName;
		bool _needSave;
		/// <summary>
		/// Whether the hosted forms are OSD windows; it picks the save filter and the mode written
		/// into the skin.
		/// </summary>
		bool _multiMode;
		bool _isOSDMode;
		/// <summary>
		/// Items of the last copied skin object; paste stays disabled while this is null.
		/// </summary>
		SkinObjectCollection _copiedProperties;
		InfoDialog _infoDialog;
		SelectComponentDialog _selectComponentDialog;

		private System.Windows.Forms.MenuStrip menuStrip;
		private System.Windows.Forms.ToolStripMenuItem fileMenuItem;
		private System.Windows.Forms.ToolStripMenuItem openApplicationMenuItem;
		private System.Windows.Forms.ToolStripMenuItem newSkinMenuItem;
		private System.Windows.Forms.ToolStripMenuItem openSkinMenuItem;
		private System.Windows.Forms.ToolStripMenuItem saveMenuItem;
		private System.Windows.Forms.ToolStripMenuItem saveAsMenuItem;
		private System.Windows.Forms.ToolStripMenuItem infoMenuItem;
		private System.Windows.Forms.ToolStripMenuItem exitMenuItem;
		private System.Windows.Forms.ToolStripMenuItem editMenuItem;
		private System.Windows.Forms.ToolStripMenuItem selectComponentMenuItem;
		private System.Windows.Forms.ToolStripMenuItem copyPropertiesMenuItem;
		private System.Windows.Forms.ToolStripMenuItem pastePropertiesMenuItem;
		private System.Windows.Forms.SplitContainer splitContainer;
		private System.Windows.Forms.TabControl tabControl;
		private System.Windows.Forms.PropertyGrid propertyGrid;
		private System.Windows.Forms.Label statusLabel;
		private System.Windows.Forms.OpenFileDialog openApplicationDialog;
		private System.Windows.Forms.OpenFileDialog openSkinDialog;
		private System.Windows.Forms.SaveFileDialog saveSkinDialog;

		#endregion

		#region Constructor ---------------------

		public MainForm()
		{
			InitializeComponent();
			EnableSkinMenus();
			// Also sets the first title, with no file name and no asterisk.
			SetNeedSave(false);
		}

		#endregion

		#region Public properties ---------------------

		/// <summary>
		/// When set, a new skin covers every form of the application of one kind (GUI or OSD);
		/// otherwise only the main form.
		/// </summary>
		public bool MultiMode
		{
			get { return _multiMode; }
			set { _multiMode = value; }
		}

		/// <summary>
		/// Logs the exception and shows it with its inner exceptions.
		/// </summary>
		public static void ShowException(Exception exception)
		{
			Program.LogMessage("Error: " + exception);
			MessageBox.Show(exception.ToString(), "Skin Editor", MessageBoxButtons.OK, MessageBoxIcon.Error);
		}

		#endregion

		#region Application ---------------------

		protected override void OnShown(EventArgs e)
		{
			base.OnShown(e);
			// The search loads assemblies and creates forms, so it runs once the window is shown.
			BeginInvoke(new MethodInvoker(OpenDefaultApplication));
		}

		void OpenDefaultApplication()
		{
			this.statusLabel.Text = "Searching the skin application...";
			this.Cursor = Cursors.WaitCursor;
			// FindDefaultApp may return null; EndOpenApplication then only shows a hint in the
			// status line.
			EndOpenApplication(Program.FindDefaultApp());
			this.Cursor = Cursors.Default;

			// A skin file or folder named on the command line is opened once an application is.
			string[] args = Environment.GetCommandLineArgs();
			// Index 0 is the editor itself. The loop stops at the first path that exists and is
			// not an .exe, and does not run when no application was found, since OpenSkin matches
			// against _appInfo's forms.
			for (int i = 1; i < args.Length && _appInfo != null; i++) {
				if (!args[i].EndsWith(".exe", StringComparison.OrdinalIgnoreCase) && (File.Exists(args[i]) || Directory.Exists(args[i]))) {
					OpenSkin(args[i]);
					break;
				}
			}
		}

		void OpenApplication(string fileName)
		{
			this.Cursor = Cursors.WaitCursor;
			try {
				SkinAppInfo appInfo = SkinAppInfo.Create(fileName);
				// A null result becomes an exception so it reaches the same message box as load
				// errors, and the application is remembered only once it has loaded.
				if (appInfo == null) {
					throw new SkinApplicationException("Cannot load the application '" + fileName + "'.");
				}
				Program.RememberApplication(fileName);
				EndOpenApplication(appInfo);
			} catch (Exception e) {
				ShowException(e);
			}
			this.Cursor = Cursors.Default;
		}

		/// <summary>
		/// Takes the opened application (null: none found) and starts a new skin of its main
		/// windows. The previous application's forms are closed.
		/// </summary>
		void EndOpenApplication(SkinAppInfo appInfo)
		{
			if (appInfo == null) {
				this.statusLabel.Text = "No skin application found. Use File > Open Application.";
				return;
			}

			// SetHosts disposes the current hosts, which detach and unhook their forms, before
			// those forms are disposed below.
			SetHosts(new FormHost[0]);
			if (_appInfo != null) {
				foreach (SkinForm form in _appInfo.AllForms) {
					form.Dispose();
				}
			}
			_appInfo = appInfo;
			this.statusLabel.Text = _appInfo.FileName;
			_isOSDMode = false;
			// In multi mode all main (non-OSD) forms, otherwise just the main form; unlike
			// NewSkin, no question is asked.
			CreateHosts(_multiMode ? _appInfo.GetForms(false) : new SkinForm[] { _appInfo.MainForm }, new EndNewSkinHandler(EndNewSkin));
		}

		#endregion

		#region Skin ---------------------

		/// <summary>
		/// The forms a new skin covers; null when the user cancels the choice of kind.
		/// </summary>
		SkinForm[] ChooseForms()
		{
			_isOSDMode = false;
			// Without multi mode, or when the application has no OSD forms, there is nothing to
			// choose and the main form alone is used.
			if (!_multiMode || _appInfo.GetForms(true).Length == 0) {
				return new SkinForm[] { _appInfo.MainForm };
			}

			DialogResult result = MessageBox.Show("Make a skin for the OSD windows?\n(No: for the main windows)", "New Skin", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
			if (result == DialogResult.Cancel) {
				return null;
			}
			// Yes picks the OSD forms and No the main ones; for example No sets _isOSDMode to
			// false and returns GetForms(false).
			_isOSDMode = result == DialogResult.Yes;
			return _appInfo.GetForms(_isOSDMode);
		}

		void NewSkin()
		{
			SkinForm[] forms = ChooseForms();
			if (forms == null) {
				return;
			}
			CreateHosts(forms, new EndNewSkinHandler(EndNewSkin));
		}

		/// <summary>
		/// Hosts the forms and hands the hosts (or the failure) to end.
		/// </summary>
		void CreateHosts(SkinForm[] forms, EndNewSkinHandler end)
		{
			// Old hosts are dropped before the new ones are built, so after a failure no tabs are
			// left.
			SetHosts(new FormHost[0]);
			List<FormHost> hosts = new List<FormHost>();
			try {
				foreach (SkinForm form in forms) {
					hosts.Add(new FormHost(form));
				}
			} catch (Exception e) {
				// Hosts built before the failure are disposed, which takes their forms out of them
				// again.
				foreach (FormHost host in hosts) {
					host.Dispose();
				}
				end(null, e);
				return;
			}
			end(hosts.ToArray(), null);
		}

		/// <summary>
		/// A new skin starts from the forms' own look, as they were before any skin was set.
		/// </summary>
		void EndNewSkin(FormHost[] formHostes, Exception exception)
		{
			if (exception != null) {
				ShowException(exception);
				return;
			}
			foreach (FormHost host in formHostes) {
				// File name, description and save state are reset only after the hosts succeed, so
				// a failed new skin keeps them.
				host.Form.SetSkinObject(host.Form.GetDefaultSkinObject());
			}
			SetHosts(formHostes);
			_skinInfo = new SkinInfo();
			_skinFileName = null;
			SetNeedSave(false);
		}

		void OpenSkin(string fileName)
		{
			this.Cursor = Cursors.WaitCursor;
			try {
				SkinInfo skinInfo;
				// An unreadable file throws here; the catch below reports it and the current hosts
				// stay.
				SkinObjectCollection skins = SkinObjectCollection.LoadFrom(fileName, out skinInfo);

				// Forms are matched to the skin's objects by name.
				List<SkinForm> forms = new List<SkinForm>();
				foreach (SkinForm form in _appInfo.AllForms) {
					// A form with no skin object of its name gets no tab; for example a skin with
					// objects for two forms opens two tabs.
					if (skins.GetSkinObject(form.Name) != null) {
						forms.Add(form);
					}
				}
				if (forms.Count == 0) {
					throw new SkinApplicationException("The skin '" + fileName + "' has no form of this application.");
				}

				// The first matched form decides the mode of the whole skin.
				_isOSDMode = forms[0] is OSDForm;
				// The callback runs inside CreateHosts before it returns, so an exception thrown
				// in it reaches this method's catch and the fields below are set only on success.
				CreateHosts(forms.ToArray(), delegate(FormHost[] hosts, Exception exception) {
					if (exception != null) {
						throw new SkinApplicationException("Cannot show the forms of the skin.", exception);
					}
					// Each form goes back to its own look first, so no earlier skin shows through.
					foreach (FormHost host in hosts) {
						host.Form.SetSkinObject(host.Form.GetDefaultSkinObject());
						host.Form.SetSkinObject(skins.GetSkinObject(host.Form.Name));
					}
					SetHosts(hosts);
				});

				_skinInfo = skinInfo;
				_skinFileName = fileName;
				SetNeedSave(false);
			} catch (Exception e) {
				ShowException(e);
			}
			this.Cursor = Cursors.Default;
		}

		/// <summary>
		/// Saves in the format the file name asks for; the versions, mode and screenshot are
		/// renewed on every save.
		/// </summary>
		void SaveSkin(string fileName)
		{
			this.Cursor = Cursors.WaitCursor;
			try {
				SkinObjectCollection skins = new SkinObjectCollection();
				foreach (FormHost host in _hosts) {
					// Clearing the selection takes the red frame off the form, so it is not drawn
					// into the screenshot.
					host.SelectedComponent = null;
					skins.Add(host.Form.GetSkinObject());
				}
				_skinInfo.ApplicationVersion = _appInfo.Assembly.FullName;
				_skinInfo.InterfaceVersion = typeof(MainForm).Assembly.FullName;
				_skinInfo.Mode = _isOSDMode ? "OSD" : "GUI";
				// A skin with no name takes the file's name; for example saving to Dark.xskinz
				// names it Dark, and later saves keep that name.
				if (string.IsNullOrEmpty(_skinInfo.Name)) {
					_skinInfo.Name = Path.GetFileNameWithoutExtension(fileName);
				}
				// Only the first host's form is pictured.
				_skinInfo.ScreenShot = CreateScreenShot(_hosts[0].Form);
				skins.Save(fileName, _skinInfo);

				_skinFileName = fileName;
				// _needSave is cleared only once the file is written, so a failed save keeps the
				// asterisk.
				SetNeedSave(false);
			} catch (Exception e) {
				ShowException(e);
			}
			this.Cursor = Cursors.Default;
		}

		/// <summary>
		/// The form drawn and scaled, keeping its aspect, to fit SCREENSHOT_WIDTH x SCREENSHOT_HEIGHT.
		/// </summary>
		static Bitmap CreateScreenShot(Form form)
		{
			// The full-size bitmap is disposed on return; only the thumbnail leaves the method,
			// and the caller owns it.
			using (Bitmap screenshot = new Bitmap(form.Width, form.Height)) {
				form.DrawToBitmap(screenshot, new Rectangle(0, 0, form.Width, form.Height));
				// For a 640 x 480 form, scale = min(256/640, 196/480) = min(0.4, 0.408) = 0.4,
				// giving a 256 x 192 thumbnail; Math.Max keeps each side at least one pixel.
				double scale = Math.Min((double)SCREENSHOT_WIDTH / form.Width, (double)SCREENSHOT_HEIGHT / form.Height);
				Bitmap thumbnail = new Bitmap(Math.Max(1, (int)(form.Width * scale)), Math.Max(1, (int)(form.Height * scale)));
				using (Graphics g = Graphics.FromImage(thumbnail)) {
					g.DrawImage(screenshot, 0, 0, thumbnail.Width, thumbnail.Height);
				}
				return thumbnail;
			}
		}

		bool SaveSkinAs()
		{
			// The packed format comes first in both modes, so it is the first choice the dialog
			// offers.
			this.saveSkinDialog.Filter = _isOSDMode
				? "Packed skins (*.xskinz)|*.xskinz|OSD skins (*.xsosd)|*.xsosd"
				: "Packed skins (*.xskinz)|*.xskinz|GUI skins (*.xskin)|*.xskin";
			if (this.saveSkinDialog.ShowDialog(this) != DialogResult.OK) {
				return false;
			}
			SaveSkin(this.saveSkinDialog.FileName);
			return true;
		}

		/// <summary>
		/// Asks to save unsaved changes; false when the user cancels.
		/// </summary>
		bool ConfirmDiscard()
		{
			if (!_needSave) {
				return true;
			}
			DialogResult result = MessageBox.Show("Save the changes of the skin?", "Skin Editor", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
			if (result == DialogResult.Yes) {
				// Yes saves to the known file or asks for one; a cancelled or failed save returns
				// false and so stops the pending action.
				return _skinFileName != null ? Save() : SaveSkinAs();
			}
			// No discards the changes; Cancel returns false.
			return result == DialogResult.No;
		}

		bool Save()
		{
			SaveSkin(_skinFileName);
			// SaveSkin catches its own errors, so success is read from _needSave, which it clears
			// only after writing.
			return !_needSave;
		}

		#endregion

		#region View ---------------------

		void SetHosts(FormHost[] hosts)
		{
			// The grid is cleared first so it holds no component of a host about to be disposed.
			this.propertyGrid.SelectedObject = null;
			this.tabControl.TabPages.Clear();
			foreach (FormHost host in _hosts) {
				// Unsubscribed before disposal so a dead host cannot update the grid.
				host.SelectionChanged -= Host_SelectionChanged;
				host.Dispose();
			}

			_hosts = hosts;
			foreach (FormHost host in _hosts) {
				TabPage page = new TabPage(host.Form.Name);
				page.Controls.Add(host);
				host.SelectionChanged += Host_SelectionChanged;
				this.tabControl.TabPages.Add(page);
			}
			EnableSkinMenus();
			// The modeless select dialog follows the new current tab, or gets null when there are
			// no tabs.
			UpdateSelectComponentDialog();
		}

		FormHost CurrentHost
		{
			get {
				TabPage page = this.tabControl.SelectedTab;
				// The host is the page's only control, as SetHosts adds it.
				return page != null && page.Controls.Count > 0 ? page.Controls[0] as FormHost : null;
			}
		}

		Component SelectedComponent
		{
			get {
				FormHost host = CurrentHost;
				return host != null ? host.SelectedComponent : null;
			}
		}

		void EnableSkinMenus()
		{
			bool hasSkin = _hosts.Length > 0;
			// New and Open Skin need a loaded application; Save, Info and Select need hosted
			// forms.
			this.newSkinMenuItem.Enabled = _appInfo != null;
			this.openSkinMenuItem.Enabled = _appInfo != null;
			this.saveMenuItem.Enabled = hasSkin;
			this.saveAsMenuItem.Enabled = hasSkin;
			this.infoMenuItem.Enabled = hasSkin;
			this.selectComponentMenuItem.Enabled = hasSkin;
		}

		void SetNeedSave(bool value)
		{
			_needSave = value;
			string title = "Skin Editor";
			if (!string.IsNullOrEmpty(_skinFileName)) {
				title += " (" + _skinFileName + ")";
			}
			if (_needSave) {
				title += " *";
			}
			this.Text = title;
		}

		void UpdateSelectComponentDialog()
		{
			// A hidden dialog is left alone; selectComponentMenuItem_Click sets its host when it
			// is shown again.
			if (_selectComponentDialog != null && _selectComponentDialog.Visible) {
				_selectComponentDialog.Host = CurrentHost;
			}
		}

		#endregion

		#region Events ---------------------

		private void Host_SelectionChanged(object sender, EventArgs e)
		{
			Component component = ((FormHost)sender).SelectedComponent;
			// The component goes to the grid wrapped in SkinTypeDescriptor rather than directly.
			this.propertyGrid.SelectedObject = component != null ? new SkinTypeDescriptor(component) : null;
			this.copyPropertiesMenuItem.Enabled = component is ISkinObject;
			this.pastePropertiesMenuItem.Enabled = component is ISkinObject && _copiedProperties != null;
		}

		private void tabControl_SelectedIndexChanged(object sender, EventArgs e)
		{
			FormHost host = CurrentHost;
			if (host != null) {
				// Switching tabs raises no SelectionChanged, so the grid and menus are refreshed
				// from the new host's selection here.
				Host_SelectionChanged(host, e);
			}
			UpdateSelectComponentDialog();
		}

		private void propertyGrid_PropertyValueChanged(object s, PropertyValueChangedEventArgs e)
		{
			if (CurrentHost != null) {
				// Invalidate(true) repaints the form and its children so the changed property
				// shows at once.
				CurrentHost.Form.Invalidate(true);
			}
			SetNeedSave(true);
		}

		private void openApplicationMenuItem_Click(object sender, EventArgs e)
		{
			// ConfirmDiscard runs before the file dialog, so cancelling the save question shows no
			// dialog.
			if (ConfirmDiscard() && this.openApplicationDialog.ShowDialog(this) == DialogResult.OK) {
				OpenApplication(this.openApplicationDialog.FileName);
			}
		}

		private void newSkinMenuItem_Click(object sender, EventArgs e)
		{
			if (ConfirmDiscard()) {
				NewSkin();
			}
		}

		private void openSkinMenuItem_Click(object sender, EventArgs e)
		{
			if (ConfirmDiscard() && this.openSkinDialog.ShowDialog(this) == DialogResult.OK) {
				OpenSkin(this.openSkinDialog.FileName);
			}
		}

		private void saveMenuItem_Click(object sender, EventArgs e)
		{
			// A skin never saved has no file name, so Save acts as Save As.
			if (_skinFileName == null) {
				SaveSkinAs();
			} else {
				Save();
			}
		}

		private void saveAsMenuItem_Click(object sender, EventArgs e)
		{
			SaveSkinAs();
		}

		private void infoMenuItem_Click(object sender, EventArgs e)
		{
			// Created once and reused; the edited description is taken only on OK.
			if (_infoDialog == null) {
				_infoDialog = new InfoDialog();
			}
			// The dialog is refilled each time, so an edit cancelled earlier does not persist.
			_infoDialog.SkinInfo = _skinInfo;
			if (_infoDialog.ShowDialog(this) == DialogResult.OK) {
				_skinInfo = _infoDialog.SkinInfo;
				SetNeedSave(true);
			}
		}

		private void exitMenuItem_Click(object sender, EventArgs e)
		{
			Close();
		}

		private void selectComponentMenuItem_Click(object sender, EventArgs e)
		{
			// Modeless and reused; it follows the shown tab.
			if (_selectComponentDialog == null) {
				_selectComponentDialog = new SelectComponentDialog();
			}
			_selectComponentDialog.Host = CurrentHost;
			if (!_selectComponentDialog.Visible) {
				// Show(this) makes the editor its owner, so the dialog stays above the main
				// window.
				_selectComponentDialog.Show(this);
			}
		}

		private void copyPropertiesMenuItem_Click(object sender, EventArgs e)
		{
			ISkinObject skinObject = SelectedComponent as ISkinObject;
			SkinControlObject skin = skinObject != null ? skinObject.GetSkinObject() as SkinControlObject : null;
			if (skin != null) {
				// Only the items of a SkinControlObject are kept; other skin objects leave the
				// earlier copy in place.
				_copiedProperties = skin.Items;
			}
		}

		/// <summary>
		/// The copied properties are listed first so the user can drop some; properties the
		/// selected component does not have are passed over.
		/// </summary>
		private void pastePropertiesMenuItem_Click(object sender, EventArgs e)
		{
			Component component = SelectedComponent;
			if (!(component is ISkinObject) || _copiedProperties == null) {
				return;
			}
			using (PropertyDialog dialog = new PropertyDialog()) {
				dialog.Properies = _copiedProperties;
				if (dialog.ShowDialog(this) != DialogResult.OK) {
					return;
				}
				// The properties are applied through the component's runtime type.
				SkinObject.SetSkinProperties(component.GetType(), component, dialog.Properies);
			}
			this.propertyGrid.Refresh();
			// A selected component implies a current host, so CurrentHost is not null here.
			CurrentHost.Form.Invalidate(true);
			SetNeedSave(true);
		}

		protected override void OnFormClosing(FormClosingEventArgs e)
		{
			if (!ConfirmDiscard()) {
				// Cancel in the save question, or a failed or cancelled save, keeps the window
				// open.
				e.Cancel = true;
			}
			base.OnFormClosing(e);
		}

		#endregion

		#region Windows Form Designer generated code

		/// <summary>
		/// Menu handlers are wired through the ToolStripMenuItem constructors; Copy and Paste start
		/// disabled until Host_SelectionChanged enables them.
		/// </summary>
		private void InitializeComponent()
		{
			this.menuStrip = new System.Windows.Forms.MenuStrip();
			this.fileMenuItem = new System.Windows.Forms.ToolStripMenuItem("&File");
			this.openApplicationMenuItem = new System.Windows.Forms.ToolStripMenuItem("Open &Application...", null, this.openApplicationMenuItem_Click);
			this.newSkinMenuItem = new System.Windows.Forms.ToolStripMenuItem("&New Skin", null, this.newSkinMenuItem_Click);
			this.openSkinMenuItem = new System.Windows.Forms.ToolStripMenuItem("&Open Skin...", null, this.openSkinMenuItem_Click);
			this.saveMenuItem = new System.Windows.Forms.ToolStripMenuItem("&Save", null, this.saveMenuItem_Click, System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.S);
			this.saveAsMenuItem = new System.Windows.Forms.ToolStripMenuItem("Save &As...", null, this.saveAsMenuItem_Click);
			this.infoMenuItem = new System.Windows.Forms.ToolStripMenuItem("Skin &Information...", null, this.infoMenuItem_Click);
			this.exitMenuItem = new System.Windows.Forms.ToolStripMenuItem("E&xit", null, this.exitMenuItem_Click);
			this.editMenuItem = new System.Windows.Forms.ToolStripMenuItem("&Edit");
			this.selectComponentMenuItem = new System.Windows.Forms.ToolStripMenuItem("Select &Component...", null, this.selectComponentMenuItem_Click);
			this.copyPropertiesMenuItem = new System.Windows.Forms.ToolStripMenuItem("&Copy Properties", null, this.copyPropertiesMenuItem_Click);
			this.pastePropertiesMenuItem = new System.Windows.Forms.ToolStripMenuItem("&Paste Properties...", null, this.pastePropertiesMenuItem_Click);
			this.splitContainer = new System.Windows.Forms.SplitContainer();
			this.tabControl = new System.Windows.Forms.TabControl();
			this.propertyGrid = new System.Windows.Forms.PropertyGrid();
			this.statusLabel = new System.Windows.Forms.Label();
			this.openApplicationDialog = new System.Windows.Forms.OpenFileDialog();
			this.openSkinDialog = new System.Windows.Forms.OpenFileDialog();
			this.saveSkinDialog = new System.Windows.Forms.SaveFileDialog();
			this.splitContainer.Panel1.SuspendLayout();
			this.splitContainer.Panel2.SuspendLayout();
			this.splitContainer.SuspendLayout();
			this.SuspendLayout();
			// 
			// menuStrip
			// 
			this.fileMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
				this.openApplicationMenuItem,
				new System.Windows.Forms.ToolStripSeparator(),
				this.newSkinMenuItem,
				this.openSkinMenuItem,
				this.saveMenuItem,
				this.saveAsMenuItem,
				this.infoMenuItem,
				new System.Windows.Forms.ToolStripSeparator(),
				this.exitMenuItem});
			this.editMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
				this.selectComponentMenuItem,
				this.copyPropertiesMenuItem,
				this.pastePropertiesMenuItem});
			this.copyPropertiesMenuItem.Enabled = false;
			this.pastePropertiesMenuItem.Enabled = false;
			this.menuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
				this.fileMenuItem,
				this.editMenuItem});
			// 
			// splitContainer
			// 
			this.splitContainer.Dock = System.Windows.Forms.DockStyle.Fill;
			this.splitContainer.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
			this.splitContainer.Panel1.Controls.Add(this.tabControl);
			this.splitContainer.Panel2.Controls.Add(this.propertyGrid);
			this.splitContainer.Size = new System.Drawing.Size(1000, 650);
			this.splitContainer.SplitterDistance = 700;
			// 
			// tabControl
			// 
			this.tabControl.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tabControl.SelectedIndexChanged += new System.EventHandler(this.tabControl_SelectedIndexChanged);
			// 
			// propertyGrid
			// 
			this.propertyGrid.Dock = System.Windows.Forms.DockStyle.Fill;
			this.propertyGrid.PropertyValueChanged += new System.Windows.Forms.PropertyValueChangedEventHandler(this.propertyGrid_PropertyValueChanged);
			// 
			// statusLabel
			// 
			this.statusLabel.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.statusLabel.Height = 22;
			this.statusLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// dialogs
			// 
			this.openApplicationDialog.Filter = "Applications (*.exe)|*.exe";
			this.openSkinDialog.Filter = "Skins (*.xskinz;*.skinz;*.json;*.xskin;*.xsgui;*.xsosd)|*.xskinz;*.skinz;*.json;*.xskin;*.xsgui;*.xsosd";
			// 
			// MainForm
			// 
			this.ClientSize = new System.Drawing.Size(1000, 700);
			this.Controls.Add(this.splitContainer);
			this.Controls.Add(this.statusLabel);
			this.Controls.Add(this.menuStrip);
			this.MainMenuStrip = this.menuStrip;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.splitContainer.Panel1.ResumeLayout(false);
			this.splitContainer.Panel2.ResumeLayout(false);
			this.splitContainer.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion
	}
}
