/*
 * Edits skins for the forms of another application. OpenApplication loads that application through
 * SkinAppInfo. NewSkin or OpenSkin then builds a ComponentTree from its forms, shows the tree in
 * treeView, and puts the selected component's properties in propertyGrid, with its form drawn
 * inside panel1. Every structural edit changes both the ComponentTreeNode model and the matching
 * TreeNode, rebuilds the _allComponents name snapshot and marks the session dirty through
 * SetNeedSave. Opening, creating or closing first asks about unsaved work through
 * ShowNeedSaveDialog. SaveSkin removes the red marker panel, collects the skins, fills SkinInfo
 * and a thumbnail, and writes the file.
 */
namespace XSkinEditor
{
    #region Using Directives

    using System;
    using System.IO;
    using System.Linq;
    using System.Drawing;
    using System.Windows.Forms;
    using System.Reflection;
    using System.Collections.Generic;

    using DaldeRix.Skins;

    #endregion

    /// <summary>
    /// The MainForm class.
    /// </summary>
    public partial class MainForm : Form
    {
        #region Constants

        /// <summary>
        /// The width of a screen shot.
        /// </summary>
        private const int SCREENSHOT_WIDTH = 256;

        /// <summary>
        /// The height of a screen shot.
        /// </summary>
        private const int SCREENSHOT_HEIGHT = 196;

        #endregion

        #region Fields

        #region Private

        /// <summary>
        /// The SkinAppInfo instance.
        /// </summary>
        private SkinAppInfo _appInfo = null;

        /// <summary>
        /// The ComponentTree instance.
        /// </summary>
        private ComponentTree _componentTree = null;

        /// <summary>
        /// Indicates whether changes to save.
        /// </summary>
        private bool _needSave = false;

        /// <summary>
        /// The current form viewed in the panel.
        /// </summary>
        private Form _viewedForm = null;

        /// <summary>
        /// The current save file name of the skin file.
        /// </summary>
        private string _skinFileName = null;
        
        /// <summary>
        /// The cutting node.
        /// </summary>
        private TreeNode _cutNode = null;

        /// <summary>
        /// The array of all components.
        /// </summary>
        private ComponentTreeNode[] _allComponents = null;

        /// <summary>
        /// The last opened file.
        /// </summary>
        private string _lastOpenedFile = "";

        /// <summary>
        /// The SkinInfo instance.
        /// </summary>
        private SkinInfo _skinInfo = null;

        /// <summary>
        /// The last copied skin.
        /// </summary>
        private SkinObject _lastSkin = null;

        /// <summary>
        /// Stored type of the last skin.
        /// </summary>
        private Type _lastSkinType = null;

        /// <summary>
        /// The SelectComponentDialog instance.
        /// </summary>
        private SelectComponentDialog _selectComponentDialog = null;

        /// <summary>
        /// The InfoDialog instance.
        /// </summary>
        private InfoDialog _infoDialog = null;

        /// <summary>
        /// The ChooseFormDialog instance.
        /// </summary>
        private ChooseFormDialog _chooseFormDialog = null;

        /// <summary>
        /// Flag of mode for selecting forms.
        /// </summary>
        private bool _multyMode = false;

        /// <summary>
        /// Flag OSD mode.
        /// </summary>
        private bool _isOSDMode = false;

        /// <summary>
        /// The appfull panel of the viewed form.
        /// </summary>
        private SkinPanel _viewRectPanel = null;
        
        #endregion

        #endregion

        #region Constructor & Destructor

        /// <summary>
        /// Initializes a new instance of the MainForm class.
        /// </summary>
        public MainForm()
        {
            // InitializeComponent builds the menus disabled apart from Open Application.
            // OpenApplication, NewSkin and OpenSkin enable the other entries step by step, so a
            // skin cannot be made or saved before an application is loaded.
            InitializeComponent();

            // The handler is registered for the whole AppDomain. An assembly request whose exact
            // identity is not found can then be met by any already loaded assembly with the same
            // simple name.
            AppDomain.CurrentDomain.AssemblyResolve += new ResolveEventHandler(CurrentDomain_AssemblyResolve);
        }

        #endregion

        #region Public

        /// <summary>
        /// Get or sets flag of mode for selecting forms.
        /// </summary>
        public bool MultyMode
        {
            // ChooseForms reads this flag. When it is false, only the application's main form is
            // edited and no form-choice dialog is shown.
            get { return _multyMode; }
            set { _multyMode = value; }
        }

        #endregion

        #region Private

        #region Methods

        /// <summary>
        /// Opens the application.
        /// </summary>
        /// <param name="filename">The application file name.</param>
        private void OpenApplication(string filename)
        {
            // The wait cursor is reset at the end of the method on both the success branch and the
            // error branch.
            this.Cursor = Cursors.WaitCursor;

            // Create returns null when the file cannot be opened as an application. In that case
            // the current session is left as it was and only the error box is shown.
            SkinAppInfo skinAppInfo = SkinAppInfo.Create(filename);

            if (skinAppInfo != null)
            {
                // The previous application's main form is closed before its info is dropped. The
                // null check covers the first open, when there is no previous application.
                if (_appInfo != null)
                    _appInfo.MainForm.Close();
                _appInfo = null;

                // Both the model and the view of the old tree are cleared, so no node of the
                // previous application can stay selected or be edited.
                _componentTree = null;
                _allComponents = null;
                this.treeView.Nodes.Clear();
                this.propertyGrid.SelectedObject = null;
                
                // ViewForm(null) hides whatever form panel1 showed and clears pictureBox.
                ViewForm(null);

                // Without a file name, the next Save falls back to the Save As dialog.
                _skinFileName = null;
                SetNeedSave(false);

                _cutNode = null;

                // Only New skin, Open skin and the info entry become usable. Save, Save As and the
                // folder tools wait until NewSkin or OpenSkin has built a tree.
                this.openApplicationMenuItem.Enabled = true;
                this.newFileMenuItem.Enabled = true;
                this.openFileMenuItem.Enabled = true;
                this.saveFileMenuItem.Enabled = false;
                this.saveasFileStripMenuItem.Enabled = false;
                this.exportToolsMenuItem.Enabled = false;
                this.importToolsMenuItem.Enabled = false;
                this.infoFileMenuItem.Enabled = true;

                _appInfo = skinAppInfo;
                _lastOpenedFile = _appInfo.FileName;

                // A fresh SkinInfo keeps the info entered for the previous application from
                // reaching the new one.
                _skinInfo = new SkinInfo();

                // This second call runs after _lastOpenedFile has changed, so the title shows the
                // new application's path. The earlier call still used the old one.
                SetNeedSave(false);
            }
            else
                ShowApplicationErrorDialog();

            this.Cursor = Cursors.Default;
        }

        /// <summary>
        /// Creats new skin.
        /// </summary>
        private void NewSkin()
        {
            this.Cursor = Cursors.WaitCursor;

            try
            {
                // ChooseForms returns null only when its dialog is cancelled. The cursor is reset
                // here because the return skips the reset at the end.
                SkinForm[] forms = ChooseForms();

                if (forms == null)
                {
                    this.Cursor = Cursors.Default;
                    return;
                }
                
                // A SkinApplicationException thrown here skips every step below, so the old tree,
                // selection and file name stay. ChooseForms may already have changed the OSD mode
                // and the save filter.
                ComponentTree componentTree = ComponentTree.Create(forms);
                _lastOpenedFile = _appInfo.FileName;

                // The new tree is subscribed before the old one is unsubscribed. Removing with a
                // new delegate instance works because delegates with the same target and method
                // compare equal.
                componentTree.ControlParentChanged += new ControlParentChangedEventHandler(ComponentTree_ControlParentChanged);
                if (_componentTree != null)
                    _componentTree.ControlParentChanged -= new ControlParentChangedEventHandler(ComponentTree_ControlParentChanged);

                _componentTree = componentTree;
                this.treeView.Tag = _componentTree;

                this.saveFileMenuItem.Enabled = true;
                this.saveasFileStripMenuItem.Enabled = true;
                this.exportToolsMenuItem.Enabled = true;
                this.importToolsMenuItem.Enabled = true;

                this.treeView.Nodes.Clear();
                // The handlers in this class cast each TreeNode.Tag to ComponentTreeNode, so the
                // view nodes built here must carry their model nodes in Tag.
                _componentTree.SetTreeNodes(this.treeView.Nodes);

                // _allComponents is a snapshot read by ExistName and GetNewName. It is rebuilt
                // after every change that adds or removes nodes, so that new names stay unique.
                _allComponents = _componentTree.GetAllNodes();

                // A new skin starts with empty info. The info dialog or SaveSkin fill it in later.
                _skinInfo = new SkinInfo();

                this.propertyGrid.SelectedObject = null;
                ViewForm(null);

                _skinFileName = null;

                _cutNode = null;

                SetNeedSave(false);
            }
            catch (SkinApplicationException e)
            {
                // The exception is reported to the user instead of being passed on, so a failed
                // skin creation leaves the editor running.
                SkinAppInfo.ShowException(e);
            }

            this.Cursor = Cursors.Default;
        }
        
        /// <summary>
        /// Opens the skin file.
        /// </summary>
        /// <param name="filename">The file name.</param>
        private void OpenSkin(string filename)
        {
            this.Cursor = Cursors.WaitCursor;

            // LoadFrom writes the file's info into _skinInfo through the out parameter. This
            // replaces the previous info before any of the checks below run.
            SkinObjectCollection skines = SkinObjectCollection.LoadFrom(filename, out _skinInfo);
            List<SkinForm> forms = new List<SkinForm>();
            // Each skin is paired with every application form of the same name. The order of forms
            // follows the order of skins in the file, and a skin with no matching form is dropped.
            foreach (SkinObject skin in skines)
            {
                foreach (SkinForm form in _appInfo.AllForms)
                {
                    if (skin.Name == form.Name)
                        forms.Add(form);
                }
            }

            // Stops if no skin in the file matches a form of the opened application, since forms
            // would then be empty. The OSD or GUI mode is decided only by the first matched form.
            if (forms.Count == 0)
            {
                ShowApplicationErrorDialog();
                this.Cursor = Cursors.Default;
                return;
            }
            _isOSDMode = forms[0] is OSDForm;
            // The Save As filter is switched to the extension of the mode that was just chosen.
            SetSaveExt();

            // The loaded skins are passed along with the matched forms, so the tree is built from
            // both.
            _componentTree = ComponentTree.Create(forms.ToArray(), skines);
            ViewForm(null);

            // Like NewSkin, a loaded skin enables saving and the folder tools.
            this.saveFileMenuItem.Enabled = true;
            this.saveasFileStripMenuItem.Enabled = true;
            this.exportToolsMenuItem.Enabled = true;
            this.importToolsMenuItem.Enabled = true;

            this.treeView.Nodes.Clear();
            this.propertyGrid.SelectedObject = null;
            _componentTree.SetTreeNodes(this.treeView.Nodes);

            // The skin file, not the application, now names the session in the title bar.
            _lastOpenedFile = filename;

            _allComponents = _componentTree.GetAllNodes();
            SetNeedSave(false);

            this.Cursor = Cursors.Default;
        }

        /// <summary>
        /// Saves the skin file.
        /// </summary>
        /// <param name="filename">The file name.</param>
        private void SaveSkin(string filename)
        {
            // The red marker is a child of the viewed form while a control is selected. It is
            // taken off first, so it is not among the form's controls when the skins are collected
            // and the screenshot is drawn.
            if (_viewRectPanel != null && _viewedForm != null && _viewedForm.Controls.Contains(_viewRectPanel))
                _viewedForm.Controls.Remove(_viewRectPanel);

            SkinObjectCollection skines = _componentTree.GetSkins();

            // The full display names of the edited application's assembly and of the executing
            // editor assembly are stored in the file info.
            _skinInfo.ApplicationVersion = _appInfo.Assembly.FullName;
            _skinInfo.InterfaceVersion = Assembly.GetExecutingAssembly().FullName;

            // The mode string follows _isOSDMode, which ChooseForms or OpenSkin set.
            if (_isOSDMode)
                _skinInfo.Mode = "OSD";
            else
                _skinInfo.Mode = "GUI";

            // The thumbnail is stored in _skinInfo before Save, so it is written with this save.
            CreateScreenShot();
            skines.Save(filename, _skinInfo);

            // The saved path becomes the title path, and SetNeedSave clears the star.
            _lastOpenedFile = filename;
            SetNeedSave(false);
        }

        /// <summary>
        /// Selects the forms for editing.
        /// </summary>
        /// <returns>The array of the selected forms.</returns>
        private SkinForm[] ChooseForms()
        {
            // In single-form mode the result is always the main form in GUI mode, whatever the
            // application contains.
            if (!_multyMode)
            {
                _isOSDMode = false;
                SetSaveExt();

                return new SkinForm[] { _appInfo.MainForm };
            }

            // An application with only one form needs no choice, so the same GUI-mode result is
            // returned.
            if (_appInfo.AllForms.Length == 1)
            {
                _isOSDMode = false;
                SetSaveExt();

                return new SkinForm[] { _appInfo.MainForm };
            }

            // The dialog is created on first use and the same instance is reused on later calls.
            if (_chooseFormDialog == null)
                _chooseFormDialog = new ChooseFormDialog();

            // Only Cancel aborts. Any other result goes on and reads IsOSD from the dialog.
            if (_chooseFormDialog.ShowDialog() == DialogResult.Cancel)
                return null;

            _isOSDMode = _chooseFormDialog.IsOSD;
            SetSaveExt();

            // GetForms returns the application's forms for the chosen mode. NewSkin builds the
            // tree from them.
            return _appInfo.GetForms(_isOSDMode);
        }

        /// <summary>
        /// Creats the screen shot.
        /// </summary>
        private void CreateScreenShot()
        {
            // The first form in the tree is the one drawn for the thumbnail.
            Form form = _componentTree.AllForms[0];

            // Create screenshot.
            Bitmap screenshot = new Bitmap(form.Width, form.Height);

            // DrawToBitmap renders the form at its full current size, so the form must already
            // have a handle and a layout.
            form.DrawToBitmap(screenshot, new Rectangle(0, 0, form.Width, form.Height));

            // The smaller of the two factors keeps the aspect ratio within 256 by 196. For an 800
            // by 600 form the factors are 0.32 and 0.3267, so 0.32 wins and the result is 256 by
            // 192. A 200 by 100 form gets 1.28 and becomes 256 by 128.
            double scaleWidthFactor = (double)SCREENSHOT_WIDTH / (double)form.Width;
            double scaleHeightFactor = (double)SCREENSHOT_HEIGHT / (double)form.Height;
            double scaleFactor = scaleWidthFactor > scaleHeightFactor ? scaleHeightFactor : scaleWidthFactor;

            int newWidth = (int)(form.Width * scaleFactor);
            int newHeight = (int)(form.Height * scaleFactor);

            // GetThumbnailImage requires an abort callback. GetThumbnailImageAbort returns false,
            // so the thumbnail is never aborted.
            Image thumbnailImage = screenshot.GetThumbnailImage(newWidth, newHeight, GetThumbnailImageAbort, IntPtr.Zero);

            // The thumbnail is drawn into a new bitmap of exactly the computed size, and that
            // bitmap becomes SkinInfo.ScreenShot.
            _skinInfo.ScreenShot = new Bitmap(newWidth, newHeight);
            Graphics graphUpdate = Graphics.FromImage(_skinInfo.ScreenShot);
            graphUpdate.DrawImage(thumbnailImage, 0, 0, newWidth, newHeight);
        }

        /// <summary>
        /// Callback for GetThumbnailImage. Returning false tells GDI+ to go on.
        /// </summary>
        private bool GetThumbnailImageAbort()
        {
            return false;
        }

        /// <summary>
        /// Sets need to save changes flag.
        /// </summary>
        /// <param name="value">The new value.</param>
        private void SetNeedSave(bool value)
        {
            // The title is "XSkinEditor (path)", with " *" added while changes are unsaved. With
            // no file known, the title is "XSkinEditor " and shows no star even when the session
            // is dirty.
            _needSave = value;
            string title = "XSkinEditor ";

            if (_lastOpenedFile != null && _lastOpenedFile != "")
            {
                title = title + "(" + _lastOpenedFile + ")";

                if (_needSave)
                    title += " *";
            }

            this.Text = title;
        }

        /// <summary>
        /// Sets the save skin extension.
        /// </summary>
        private void SetSaveExt()
        {
            // This overrides the single xskin filter set by the designer, so Save As offers only
            // the extension of the current mode.
            if (_isOSDMode)
                saveasFileDialog.Filter = "OSD Skins (*.xsosd)|*.xsosd";
            else
                saveasFileDialog.Filter = "GUI Skins (*.xskin)|*.xskin";
        }

        /// <summary>
        /// Shows an error message.
        /// </summary>
        private void ShowApplicationErrorDialog()
        {
            // A fixed message is shown both for an application that cannot be loaded and for a
            // skin file without matching forms.
            MessageBox.Show("ApplicationError");
        }

        /// <summary>
        /// Shows the InfoDialog.
        /// </summary>
        private void ShowInfoDialog()
        {
            // The dialog is created once and reused. It receives the current info, and only OK
            // copies its result back and marks the session dirty. Any other result discards the
            // edits.
            if (_infoDialog == null)
                _infoDialog = new InfoDialog();

            _infoDialog.SkinInfo = _skinInfo;
            if (_infoDialog.ShowDialog() == DialogResult.OK)
            {
                _skinInfo = _infoDialog.SkinInfo;
                SetNeedSave(true);
            }
        }

        /// <summary>
        /// Shows the dialog to save the need changes.
        /// </summary>
        /// <returns></returns>
        private DialogResult ShowNeedSaveDialog()
        {
            // A Yes/No/Cancel box asks whether to save the changes.
            DialogResult result = MessageBox.Show(
                "Хотите сохранить изменения?",
                "Выход",
                MessageBoxButtons.YesNoCancel,
                MessageBoxIcon.Question,
                MessageBoxDefaultButton.Button1);

            // Yes always goes through the Save As dialog, even when _skinFileName is already
            // known. Cancelling that dialog turns into Cancel, so the caller stops.
            if (result == DialogResult.Yes)
            {
                if (saveasFileDialog.ShowDialog() == DialogResult.OK)
                {
                    _skinFileName = saveasFileDialog.FileName;
                    SaveSkin(_skinFileName);
                }
                else
                    return DialogResult.Cancel;
            }

            // No is returned unchanged, and callers go on, dropping the unsaved changes.
            return result;
        }

        /// <summary>
        /// Shows the SelectComponentDialog.
        /// </summary>
        private void ShowSelectComponentDialog()
        {
            if (_selectComponentDialog == null)
                _selectComponentDialog = new SelectComponentDialog();

            // Show is modeless, so the editor stays usable while the dialog is open.
            _selectComponentDialog.Show();
        }

        /// <summary>
        /// Sets the component info.
        /// </summary>
        /// <param name="node">The node of the Component.</param>
        private void SetComponentInfo(ComponentTreeNode node)
        {
            // The grid edits a SkinTypeDescriptor wrapping the component rather than the component
            // itself. The whole grid is disabled when the node reports that it cannot be edited.
            SkinTypeDescriptor desc = new SkinTypeDescriptor((object)node.Component);

            this.propertyGrid.SelectedObject = desc;
            this.propertyGrid.Enabled = node.CanEdit;

            // After the grid is updated, the selected component is also marked on the viewed form.
            ViewRectPanel(node);
        }

        /// <summary>
        /// Show the form inside the panel form.
        /// </summary>
        /// <param name="form">The form for displaying in the panel.</param>
        private void ViewForm(Form form)
        {
            // Nothing happens when the same form is requested again. The old form is hidden, not
            // closed, so it can be shown again later.
            if (_viewedForm != form)
            {
                if (_viewedForm != null)
                    _viewedForm.Hide();

                _viewedForm = form;
                if (_viewedForm != null)
                {
                    // A form can only be placed inside a panel once TopLevel is false. Its handle
                    // is created if needed before it is moved to the panel's origin and shown.
                    _viewedForm.TopLevel = false;
                    _viewedForm.Parent = this.panel1;
                    if (!_viewedForm.Created)
                        _viewedForm.CreateControl();
                    _viewedForm.Location = new Point(0, 0);
                    _viewedForm.Show();
                }
                else
                    this.pictureBox.Image = null;
            }
        }
        /// <summary>
        /// The marker panel is created once and reused for every selection. It is red and carries a
        /// name of its own.
        /// </summary>
        private void InitializeViewRectPanel()
        {
            if (_viewRectPanel == null)
            {
                _viewRectPanel = new SkinPanel();
                _viewRectPanel.Name = "XSkinEditor_viewRectPanel";

                _viewRectPanel.BackColor = Color.Red;
                _viewRectPanel.ToParentRegion = true;
                _viewRectPanel.CreateControl();
            }
        }

        /// <summary>
        /// Initialize the appfull panel of the viewed form.
        /// </summary>
        /// <param name="node">The node of the Component.</param>
        private void ViewRectPanel(ComponentTreeNode node)
        {
            // Context menus pop up, non-form controls get the red frame, and forms and other
            // components detach the marker. Menu items are not Controls, so they detach the marker
            // and then also open their owner's drop-down.
            InitializeViewRectPanel();

            if (node.Component is ContextMenuStrip)
                ViewRectPanel_ContextMenuStrip(node);
            else
                if (node.Component is Control && !(node.Component is Form))
                    ViewRectPanel_Control(node);
                else
                    if (_viewRectPanel != null)
                        _viewRectPanel.Parent = null;

            if (node.Component is ToolStripMenuItem)
                ViewRectPanel_ToolStripMenuItem(node);
        }
        private void ViewRectPanel_ContextMenuStrip(ComponentTreeNode node)
        {
            // The marker is detached, and the menu is shown at the screen position of panel1's
            // top-left corner.
            _viewRectPanel.Parent = null;
            (node.Component as ContextMenuStrip).Show(panel1.PointToScreen(new Point(0, 0)));
        }
        private void ViewRectPanel_Control(ComponentTreeNode node)
        {
            // ToParentRegion is turned off before the marker is moved onto the viewed form and
            // given its own frame region.
            _viewRectPanel.ToParentRegion = false;
            _viewRectPanel.Parent = _viewedForm;

            Control control = node.Component as Control;
            // The control's origin goes to screen coordinates and then to the viewed form's client
            // coordinates, so controls nested inside panels are placed right. The frame takes the
            // control's client size.
            Point point = control.PointToScreen(new Point(0, 0));
            _viewRectPanel.Location = _viewedForm.PointToClient(point);
            _viewRectPanel.Size = control.ClientSize;

            int borderWidth = 2;

            // The region is four strips 2 pixels wide. For a 100 by 40 panel these are
            // (0,0,100,2), (0,0,2,40), (0,38,100,2) and (98,0,2,40). The inside lies outside the
            // region, so the selected control stays visible through the frame.
            Region region = new Region(Rectangle.Empty);
            region.Union(new Rectangle(0, 0, _viewRectPanel.Width, borderWidth));
            region.Union(new Rectangle(0, 0, borderWidth, _viewRectPanel.Height));
            region.Union(new Rectangle(0, _viewRectPanel.Height - borderWidth, _viewRectPanel.Width, borderWidth));
            region.Union(new Rectangle(_viewRectPanel.Width - borderWidth, 0, borderWidth, _viewRectPanel.Height));

            _viewRectPanel.Region = region;

            // BringToFront raises the frame above its siblings on the form, so other controls do
            // not cover it.
            _viewRectPanel.BringToFront();
            _viewRectPanel.Show();
        }
        private void ViewRectPanel_ToolStripMenuItem(ComponentTreeNode node)
        {
            ToolStripMenuItem item = node.Component as ToolStripMenuItem;

            // Only the immediate owner's drop-down is opened before the item is selected.
            if (item.OwnerItem is ToolStripMenuItem)
                (item.OwnerItem as ToolStripMenuItem).ShowDropDown();

            item.Select();
        }

        /// <summary>
        /// Repaint the current form.
        /// </summary>
        private void RedrawForm()
        {
            // A SkinForm is left as it is. For any other form, including none, the picture box
            // image is cleared.
            if (_viewedForm is SkinForm)
                return;

            pictureBox.Image = null;
        }

        /// <summary>
        /// Returns the TreeNode by node with Tag property.
        /// </summary>
        /// <param name="cnode">The node of type ComponentTreeNode.</param>
        /// <returns>The TreeNode instance.</returns>
        private TreeNode GetTreeNode(ComponentTreeNode cnode)
        {
            // The search starts at the view's top-level nodes.
            return GetTreeNode(this.treeView.Nodes, cnode);
        }

        /// <summary>
        /// Returns the TreeNode by node with Tag property.
        /// </summary>
        /// <param name="nodes">The node collection.</param>
        /// <param name="cnode">The node of type ComponentTreeNode.</param>
        /// <returns>The TreeNode instance.</returns>
        private TreeNode GetTreeNode(TreeNodeCollection nodes, ComponentTreeNode cnode)
        {
            // A depth-first, pre-order search that matches the Tag by reference. It returns the
            // first match, or null when the model node has no view node.
            foreach (TreeNode node in nodes)
            {
                ComponentTreeNode cnode2 = node.Tag as ComponentTreeNode;
                if (cnode2 == cnode)
                    return node;

                TreeNode chnode = GetTreeNode(node.Nodes, cnode);
                if (chnode != null)
                    return chnode;
            }

            return null;
        }

        /// <summary>
        /// Returns the selected component.
        /// </summary>
        /// <returns></returns>
        private ComponentTreeNode GetSelectedComponent()
        {
            // Returns null when nothing is selected. The cast throws if the selected node's Tag is
            // not a ComponentTreeNode.
            TreeNode node = this.treeView.SelectedNode;
            if (node == null)
                return null;

            return (ComponentTreeNode)node.Tag;
        }

        /// <summary>
        /// Addes the newNode to the specified node.
        /// </summary>
        /// <param name="node">The parent node.</param>
        /// <param name="compNode">The ComponentTreeNode to attach.</param>
        /// <returns>The new TreeNode.</returns>
        private TreeNode AddComponent(TreeNode node, ComponentTreeNode compNode)
        {
            // A null parent returns null, and neither the model nor the view changes.
            if (node == null)
                return null;

            // The model child is added to the parent's Nodes, while the view node is inserted at
            // index 0. That top slot is also where BringToFront places nodes.
            ComponentTreeNode ctnode = (ComponentTreeNode)node.Tag;
            ctnode.Nodes.Add(compNode);

            node.Nodes.Insert(0, compNode.GetTreeNode());
            _allComponents = _componentTree.GetAllNodes();

            SetNeedSave(true);

            // Index 0 is the node inserted just above, and it is returned to the caller.
            return node.Nodes[0];
        }

        /// <summary>
        /// Adds the new form to the last of the _componentTree.Nodes.
        /// </summary>
        private void AddForm()
        {
            // A new SkinForm gets the first free name "skinForm" plus a number, starting at 1.
            // Deleted top-level nodes count too, so the name cannot clash with a form that
            // LoadForms might offer for restoring. With skinForm1 present and skinForm2 deleted,
            // the result is skinForm3.
            SkinForm form = new SkinForm();

            List<ComponentTreeNode> allnodes =
                new List<ComponentTreeNode>(_componentTree.Nodes.Count);

            foreach (ComponentTreeNode node in _componentTree.Nodes)
                allnodes.Add(node);

            foreach (ComponentTreeNode node in _componentTree.Nodes.GetDeleted())
                allnodes.Add(node);

            // Assign the new name.
            string newname = "";
            // An empty newname marks a clash, and the loop then tries the next number. The first
            // number with no match ends the loop.
            for (int i = 1; i < int.MaxValue; i++)
            {
                newname = "skinForm" + i.ToString();

                foreach (ComponentTreeNode node in allnodes)
                {
                    if (node.Name == newname)
                    {
                        newname = "";
                        break;
                    }
                }

                if (newname != "")
                    break;
            }

            form.Name = newname;

            ComponentTreeNode newnode = new ComponentTreeNode(form);

            AddForm(newnode);
        }

        /// <summary>
        /// Addes the new node in the last of the _componentTree.Nodes 
        /// and in the last of the ControlTree.
        /// </summary>
        /// <param name="formNode">The ComponentTree that must be exist in assebmly resource.</param>
        private void AddForm(ComponentTreeNode formNode)
        {
            // The node goes to the end of the model's top-level nodes and the end of the view. The
            // name snapshot is then rebuilt.
            _componentTree.Nodes.Add(formNode);
            this.treeView.Nodes.Add(formNode.GetTreeNode());
            _allComponents = _componentTree.GetAllNodes();

            SetNeedSave(true);
        }

        /// <summary>
        /// Adds the HitButton to the currnet node.
        /// </summary>
        private TreeNode AddHitButton()
        {
            // The button is added under the selected node with the next free name, such as
            // hitButton1.
            TreeNode chnode = AddNewControl(this.treeView.SelectedNode, typeof(HitButton), "hitButton");
            return chnode;
        }
        /// <summary>
        /// Adds the HitPanel to the currnet node.
        /// </summary>
        private TreeNode AddHitPanel()
        {
            // The panel is added under the selected node with the next free name, and it is then
            // set to invisible.
            TreeNode chnode = AddNewControl(this.treeView.SelectedNode, typeof(HitPanel), "hitPanel");
            ComponentTreeNode ctChild = (ComponentTreeNode)chnode.Tag;

            ((HitPanel)ctChild.Component).Visible = false;
            return chnode;
        }

        /// <summary>
        /// Adds the new node to the last of the _componentTree.Nodes 
        /// and of the selected node.
        /// </summary>
        /// <param name="node">The parent node.</param>
        /// <param name="type">The Control type.</param>
        /// <param name="name">The Control name.</param>
        private TreeNode AddNewControl(TreeNode node, Type type, string name)
        {
            // The control is created by reflection through its parameterless constructor, from the
            // type's own assembly. GetNewName picks the first unused suffix: with skinPanel1 and
            // skinPanel2 present, the name is skinPanel3.
            Control control = (Control)type.Assembly.CreateInstance(type.FullName);
            control.Name = GetNewName(name);

            ComponentTreeNode ctnode = new ComponentTreeNode(control);

            TreeNode chnode = AddComponent(node, ctnode);

            _allComponents = _componentTree.GetAllNodes();

            SetNeedSave(true);
            return chnode;
        }

        /// <summary>
        /// Bring to the front the specified ControlTreeNode.
        /// </summary>
        /// <param name="node">The ControlTreeNode to place on top.</param>
        private void BringToFront(TreeNode node)
        {
            // The model is reordered first, and then the view node is moved to index 0. The menu
            // shows this entry only for non-form controls, which always have a parent node.
            ComponentTreeNode comp = (ComponentTreeNode)node.Tag;

            comp.BringToFront();

            TreeNode parent = node.Parent;
            parent.Nodes.Remove(node);
            parent.Nodes.Insert(0, node);

            SetNeedSave(true);
        }

        /// <summary>
        /// Create the deleted components of the selected component
        /// to the contextmenu strip.
        /// </summary>
        private void CreateComponentItems()
        {
            // The submenu is rebuilt on every opening. It lists the selected node's deleted
            // children that are still flagged Removed, as "name [full type name]", with the model
            // node in Tag for the DropDownItemClicked handler.
            ComponentTreeNode parent = GetSelectedComponent();

            addcomponentTreeMenuItem.DropDownItems.Clear();

            foreach (ComponentTreeNode node in parent.Nodes.GetDeleted())
            {
                if (node.Removed)
                {
                    ToolStripMenuItem item =
                        new ToolStripMenuItem(node.Name + " [" +
                        node.Component.GetType().FullName + "]");
                    item.Tag = node;

                    addcomponentTreeMenuItem.DropDownItems.Add(item);
                }
            }

            // An empty list gets a disabled placeholder item, so the submenu never opens blank.
            if (addcomponentTreeMenuItem.DropDownItems.Count <= 0)
            {
                ToolStripItem chitem = addcomponentTreeMenuItem.DropDownItems.Add("(пусто)");
                chitem.Enabled = false;
            }
        }

        /// <summary>
        /// Selects the node for cutting.
        /// </summary>
        /// <param name="node">The node to cutting.</param>
        private void CutControl(TreeNode node)
        {
            // Cutting only remembers the node. Nothing moves until PasteControl runs.
            _cutNode = node;
        }

        /// <summary>
        /// Deletes the node from ComponentTree and from ControlTree.
        /// </summary>
        /// <param name="node">The node to delete.</param>
        private void DeleteComponent(TreeNode node)
        {
            // The model node is removed first, then the view node, and then the name snapshot is
            // rebuilt.
            if (node == null)
                return;

            ComponentTreeNode comp = (ComponentTreeNode)node.Tag;

            comp.Remove();
            node.Remove();

            _allComponents = _componentTree.GetAllNodes();
            SetNeedSave(true);
        }

        /// <summary>
        /// Check the existence of the component with a name in the ComponentTree.
        /// </summary>
        /// <param name="name">The name to verify for existence.</param>
        /// <returns>True if a component with the name exists, otherwise - false.</returns>
        private bool ExistName(string name)
        {
            // A linear search with ordinal, case-sensitive string comparison. It is only as
            // current as the last GetAllNodes call.
            foreach (ComponentTreeNode comp in _allComponents)
            {
                if (comp.Name == name)
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Gets the skin information of the selected component.
        /// </summary>
        private void GetLastSkin()
        {
            // The skin object and the exact runtime type are stored. Copying from a component
            // without ISkinObject clears both, and that disables Apply in the context menu.
            ComponentTreeNode parent = GetSelectedComponent();
            if (parent.Component is ISkinObject)
            {
                _lastSkin = ((ISkinObject)parent.Component).GetSkinObject();
                _lastSkinType = parent.Component.GetType();
            }
            else
            {
                _lastSkin = null;
                _lastSkinType = null;
            }
        }

        /// <summary>
        /// Apply the stored skin information to the selected component.
        /// </summary>
        private void SetLastSkin()
        {
            // When the component's type matches the copied one, the skin is applied straight away.
            // A different type needs a Yes answer first. Components without ISkinObject are
            // silently ignored.
            ComponentTreeNode parent = GetSelectedComponent();
            if (parent.Component is ISkinObject)
            {
                Type type = parent.Component.GetType();
                if (type != _lastSkinType)
                {
                    DialogResult result = MessageBox.Show(
                        "Тип применяемых свойств '" + _lastSkinType.FullName +
                            "' не равен типу выбранного компонента '" + type.FullName +
                            "\nВы всеравно хотите применить эти свойства?",
                        "Применение свойств",
                        MessageBoxButtons.YesNo,
                        MessageBoxIcon.Question);

                    if (result != DialogResult.Yes)
                        return;
                }

                ((ISkinObject)parent.Component).SetSkinObject(_lastSkin);
                SetNeedSave(true);
            }
        }

        /// <summary>
        /// Generates the new name.
        /// </summary>
        /// <param name="name">The base name.</param>
        /// <returns></returns>
        private string GetNewName(string name)
        {
            // The suffix counts up from 1 until ExistName finds no node with that name. With
            // hitPanel1 present, the base "hitPanel" gives hitPanel2.
            string str = "";

            for (int i = 1; i < int.MaxValue; i++)
            {
                str = name + i.ToString();
                if (!ExistName(str))
                    break;
            }

            return str;
        }

        /// <summary>
        /// Load the deleted forms to the contextmenu strip.
        /// </summary>
        private void LoadForms()
        {
            // Clear also removes newformMenuItem, so it is added back as the last entry after the
            // deleted SkinForm nodes.
            addformTreeMenuItem.DropDownItems.Clear();

            foreach (ComponentTreeNode comp in _componentTree.Nodes.GetDeleted())
            {
                if (comp.Component is SkinForm)
                {
                    ToolStripMenuItem item =
                        new ToolStripMenuItem(comp.Name + " [" +
                        comp.Component.GetType().FullName + "]");
                    item.Tag = comp;

                    addformTreeMenuItem.DropDownItems.Add(item);
                }
            }

            addformTreeMenuItem.DropDownItems.Add(newformMenuItem);
        }

        /// <summary>
        /// Paste the cuted node to the node.
        /// </summary>
        /// <param name="node"></param>
        private void PasteControl(TreeNode node)
        {
            // A node cannot be pasted into itself or into its current parent. The model moves
            // first, and then the view node is detached and appended to the target. _cutNode is
            // cleared, so each paste needs a new cut.
            if (node != _cutNode && node != _cutNode.Parent)
            {
                ComponentTreeNode ctnode = (ComponentTreeNode)node.Tag;
                ctnode.Paste((ComponentTreeNode)_cutNode.Tag);

                _cutNode.Remove();
                node.Nodes.Add(_cutNode);

                _cutNode = null;

                SetNeedSave(true);
            }
        }

        /// <summary>
        /// Place the node in the last in the parent.
        /// </summary>
        /// <param name="node">The node to operate.</param>
        private void SendToBack(TreeNode node)
        {
            // Mirrors BringToFront: the model is reordered, and the view node is moved to the end
            // of its parent's children.
            ComponentTreeNode comp = (ComponentTreeNode)node.Tag;

            comp.SendToBack();

            TreeNode parent = node.Parent;
            parent.Nodes.Remove(node);
            parent.Nodes.Add(node);

            SetNeedSave(true);
        }

        /// <summary>
        /// Exports all skins from assembly resource to the selected folder.
        /// </summary>
        private void ExportToFolder()
        {
            // CreateDirectory returns the existing folder when there is one. A folder that is not
            // empty is emptied only after confirmation. Subfolders are deleted recursively, the
            // first failure shows its message and stops the export, and answering No aborts.
            if (folderBrowserDialog.ShowDialog() == DialogResult.OK)
            {
                DirectoryInfo di = Directory.CreateDirectory(folderBrowserDialog.SelectedPath);

                DirectoryInfo[] dirs = di.GetDirectories();
                FileInfo[] files = di.GetFiles();
                if ((dirs != null && dirs.Length > 0) ||
                    (files != null && files.Length > 0))
                {
                    DialogResult result = MessageBox.Show("Folder is not empty. All files will be deleted.\nDo you sure?",
                        "", MessageBoxButtons.YesNo, MessageBoxIcon.Question);

                    if (result == DialogResult.Yes)
                    {
                        if (dirs != null)
                        {
                            foreach (DirectoryInfo dir in dirs)
                            {
                                try
                                {
                                    dir.Delete(true);
                                }
                                catch (Exception e)
                                {
                                    MessageBox.Show(e.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Stop);

                                    return;
                                }
                            }
                        }
                        if (files != null)
                        {
                            foreach (FileInfo file in files)
                                file.Delete();
                        }
                    }
                    else
                        return;
                }

                // The export runs into the folder, which is now empty or new.
                _componentTree.ExportToFolder(di);

                MessageBox.Show("Export to folder '" + di.FullName + "' complite.");
            }
        }

        /// <summary>
        /// Imports all skins from selected folder to assembly resource.
        /// If the skins exists in the assembly resource, it'll be overwrite.
        /// </summary>
        private void ImportFromFolder()
        {
            // The import overwrites skins in the tree without asking, and it always marks the
            // session dirty.
            if (folderBrowserDialog.ShowDialog() == DialogResult.OK)
            {
                DirectoryInfo di = Directory.CreateDirectory(folderBrowserDialog.SelectedPath);

                _componentTree.ImportFromFolder(di);

                SetNeedSave(true);

                MessageBox.Show("Import from folder '" + di.FullName + "' complite.");
            }
        }

        /// <summary>
        /// Resolves assembly for XSkinEditor.
        /// </summary>
        /// <param name="sender">The sender object.</param>
        /// <param name="args">The AssemblyResolve arguments.</param>
        /// <returns></returns>
        private Assembly CurrentDomain_AssemblyResolve(object sender, ResolveEventArgs args)
        {
            string[] s1 = args.Name.Split(",".ToCharArray());
            string aname = s1[0];

            Assembly[] assems = AppDomain.CurrentDomain.GetAssemblies();
            foreach (Assembly assem in assems)
            {
                if (assem.GetName().Name == aname)
                    return assem;
            }

            return null;
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// With unsaved changes, choosing Cancel in the save prompt, or in the Save As dialog it
        /// opens, keeps the window open. Otherwise the embedded form is closed if it is visible.
        /// </summary>
        private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (_needSave && ShowNeedSaveDialog() == DialogResult.Cancel)
            {
                e.Cancel = true;
                return;
            }

            if (_viewedForm != null && _viewedForm.Visible)
                _viewedForm.Close();
        }

        /// <summary>
        /// The same unsaved-changes guard runs before the current session is replaced.
        /// </summary>
        private void openApplicationMenuItem_Click(object sender, EventArgs e)
        {
            if (_needSave && ShowNeedSaveDialog() == DialogResult.Cancel)
                return;

            if (openApplicationDialog.ShowDialog() == DialogResult.OK)
                OpenApplication(openApplicationDialog.FileName);
        }

        /// <summary>
        /// Guard against losing unsaved edits before a new tree replaces the old one.
        /// </summary>
        private void newFileMenuItem_Click(object sender, EventArgs e)
        {
            if (_needSave && ShowNeedSaveDialog() == DialogResult.Cancel)
                return;

            NewSkin();
        }

        /// <summary>
        /// The same guard as the other file commands. The chosen path is stored before opening, so
        /// Save later writes back to it.
        /// </summary>
        private void openFileMenuItem_Click(object sender, EventArgs e)
        {
            if (_needSave && ShowNeedSaveDialog() == DialogResult.Cancel)
                return;

            if (openSkinFileDialog.ShowDialog() == DialogResult.OK)
            {
                _skinFileName = openSkinFileDialog.FileName;
                OpenSkin(_skinFileName);
            }
        }

        private void saveFileMenuItem_Click(object sender, EventArgs e)
        {
            // Save reuses the stored path and asks for one only when there is none. Cancelling
            // that dialog saves nothing.
            if (_skinFileName == null || _skinFileName == string.Empty)
            {
                if (saveasFileDialog.ShowDialog() == DialogResult.OK)
                    _skinFileName = saveasFileDialog.FileName;
                else
                    return;
            }

            SaveSkin(_skinFileName);
        }

        private void saveasFileStripMenuItem_Click(object sender, System.EventArgs e)
        {
            // Save As always asks, and on OK the chosen path becomes the stored path.
            if (saveasFileDialog.ShowDialog() == DialogResult.OK)
            {
                _skinFileName = saveasFileDialog.FileName;
                SaveSkin(_skinFileName);
            }
        }

        private void infoFileMenuItem_Click(object sender, System.EventArgs e)
        {
            ShowInfoDialog();
        }

        private void exportToolsMenuItem_Click(object sender, System.EventArgs e)
        {
            ExportToFolder();
        }

        private void importToolsMenuItem_Click(object sender, System.EventArgs e)
        {
            ImportFromFolder();
        }

        /// <summary>
        /// The change is passed on to the selected model node before the session is marked dirty. A
        /// value that became null triggers a grid refresh.
        /// </summary>
        private void propertyGrid_PropertyValueChanged(object s, PropertyValueChangedEventArgs e)
        {
            ComponentTreeNode tn = GetSelectedComponent();

            tn.OnPropertyChanged(e);
            SetNeedSave(true);

            if (e.ChangedItem.Value == null)
                propertyGrid.Refresh();
        }

        private void treeView_AfterSelect(object sender, TreeViewEventArgs e)
        {
            // Selecting any node shows the form it belongs to in panel1. Then the grid and the
            // marker are updated for the node.
            ComponentTreeNode node = GetSelectedComponent();

            if (node != null)
                ViewForm(node.ParentForm);
            else
                ViewForm(null);

            SetComponentInfo(node);
        }

        private void treeView_AfterLabelEdit(object sender, NodeLabelEditEventArgs e)
        {
            // A null label means the edit was cancelled, and an unchanged name needs no work. A
            // duplicate name is rejected, and CancelEdit restores the old text.
            ComponentTreeNode node = (ComponentTreeNode)e.Node.Tag;
            if (node == null || e.Label == null || e.Label == node.Name)
                return;

            if (ExistName(e.Label))
            {
                MessageBox.Show("Уже есть компонент с именем '" + e.Label + "'\nПридумайте новое имя.");
                e.CancelEdit = true;
                return;
            }

            node.Rename(e.Label);
        }

        private void treeView_BeforeLabelEdit(object sender, NodeLabelEditEventArgs e)
        {
            // Nodes that report CanRename as false cannot be edited in place, because the edit is
            // cancelled before it starts.
            ComponentTreeNode node = (ComponentTreeNode)e.Node.Tag;
            if (node == null)
                return;

            if (!node.CanRename)
                e.CancelEdit = true;
        }

        private void treeView_MouseDown(object sender, MouseEventArgs e)
        {
            TreeNode selectedNode = this.treeView.SelectedNode;
        }

        private void treeView_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            // NodeMouseClick fires for any button. Selecting the node on right-click makes the
            // context menu and its handlers act on the clicked node.
            this.treeView.SelectedNode = e.Node;
        }

        private void treeContextMenu_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // With no tree loaded, the context menu never opens.
            if (_componentTree == null)
            {
                e.Cancel = true;
                return;
            }

            TreeNode selectedNode = this.treeView.SelectedNode;
            ComponentTreeNode comp = null;

            // The add-form submenu is rebuilt even when no node is selected, so it always lists
            // the current deleted forms.
            LoadForms();

            // With nothing selected, the node-specific entries are hidden. The reorder entries and
            // the second separator keep whatever visibility the last opening set.
            if (selectedNode == null)
            {
                treeSeparator1.Visible = false;
                addnewTreeMenuItem.Visible = false;
                addcomponentTreeMenuItem.Visible = false;
                cutTreeMenuItem.Visible = false;
                pasteTreeMenuItem.Visible = false;
                deleteTreeMenuItem.Visible = false;

                return;
            }

            comp = (ComponentTreeNode)selectedNode.Tag;

            // Cut, paste and delete are first enabled from the node's own capabilities. The type
            // branches below may override them.
            cutTreeMenuItem.Enabled = comp.CanCut;

            if (_cutNode != null && comp.CanPaste((ComponentTreeNode)_cutNode.Tag))
                pasteTreeMenuItem.Enabled = true;
            else
                pasteTreeMenuItem.Enabled = false;

            deleteTreeMenuItem.Enabled = comp.CanDelete;

            // Only components with ISkinComponent offer their deleted children for restoring.
            if (comp.Component is ISkinComponent)
            {
                addcomponentTreeMenuItem.Enabled = true;
                CreateComponentItems();
            }
            else
                addcomponentTreeMenuItem.Enabled = false;

            // Apply becomes available once a skin has been copied.
            setskinTreeMenuItem.Enabled = (_lastSkin != null);

            if (comp.Component is Form)
            {
                // Forms cannot be reordered or cut. Panels and components can be added only to a
                // SkinForm. Delete is allowed only for forms that are not from the assembly, which
                // overrides CanDelete.
                treeSeparator1.Visible = true;
                bringtofrontTreeMenuItem.Visible = false;
                sendtobackTreeMenuItem.Visible = false;
                treeSeparator2.Visible = false;
                addnewTreeMenuItem.Visible = true;
                addcomponentTreeMenuItem.Visible = true;
                cutTreeMenuItem.Visible = true;
                pasteTreeMenuItem.Visible = true;
                deleteTreeMenuItem.Visible = true;

                if (comp.Component is SkinForm)
                {
                    addpanelTreeMenuItem.Enabled = true;
                    addcomponentTreeMenuItem.Enabled = true;
                }
                else
                {
                    addpanelTreeMenuItem.Enabled = false;
                    addcomponentTreeMenuItem.Enabled = false;
                }

                cutTreeMenuItem.Enabled = false;

                if (comp.IsFromAssembly)
                    deleteTreeMenuItem.Enabled = false;
                else
                    deleteTreeMenuItem.Enabled = true;
            }
            else
                if (comp.Component is SkinTabPage)
                {
                    // Tab pages are shown like forms, without the reorder entries. The add-panel
                    // enabled state is not set here, so it keeps the value from the last opening.
                    treeSeparator1.Visible = true;
                    bringtofrontTreeMenuItem.Visible = false;
                    sendtobackTreeMenuItem.Visible = false;
                    treeSeparator2.Visible = false;
                    addnewTreeMenuItem.Visible = true;
                    addcomponentTreeMenuItem.Visible = true;
                    cutTreeMenuItem.Visible = true;
                    pasteTreeMenuItem.Visible = true;
                    deleteTreeMenuItem.Visible = true;
                }
                else
                    if (comp.Component is SkinPanel)
                    {
                        // Panels offer every entry, and new panels can be nested inside them.
                        treeSeparator1.Visible = true;
                        bringtofrontTreeMenuItem.Visible = true;
                        sendtobackTreeMenuItem.Visible = true;
                        treeSeparator2.Visible = true;
                        addnewTreeMenuItem.Visible = true;
                        addcomponentTreeMenuItem.Visible = true;
                        cutTreeMenuItem.Visible = true;
                        pasteTreeMenuItem.Visible = true;
                        deleteTreeMenuItem.Visible = true;

                        addpanelTreeMenuItem.Enabled = true;
                    }
                    else
                        if (comp.Component is Control)
                        {
                            // Other controls can be reordered but cannot take new child controls.
                            treeSeparator1.Visible = true;
                            bringtofrontTreeMenuItem.Visible = true;
                            sendtobackTreeMenuItem.Visible = true;
                            treeSeparator2.Visible = true;
                            addnewTreeMenuItem.Visible = false;
                            addcomponentTreeMenuItem.Visible = true;
                            cutTreeMenuItem.Visible = true;
                            pasteTreeMenuItem.Visible = true;
                            deleteTreeMenuItem.Visible = true;
                        }
                        else
                        {
                            // Any component that is not a Control, such as a menu item, hides all
                            // the editing entries.
                            treeSeparator1.Visible = false;
                            bringtofrontTreeMenuItem.Visible = false;
                            sendtobackTreeMenuItem.Visible = false;
                            treeSeparator2.Visible = false;
                            addnewTreeMenuItem.Visible = false;
                            addcomponentTreeMenuItem.Visible = false;
                            cutTreeMenuItem.Visible = false;
                            pasteTreeMenuItem.Visible = false;
                            deleteTreeMenuItem.Visible = false;
                        }
        }

        private void addcomponentTreeMenuItem_DropDownItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            // The Tag check skips the disabled placeholder item, which has no Tag.
            if (e.ClickedItem.Tag is ComponentTreeNode)
                AddComponent(this.treeView.SelectedNode, (ComponentTreeNode)e.ClickedItem.Tag);
        }

        private void addhitpanelTreeMenuItem_Click(object sender, System.EventArgs e)
        {
            AddHitPanel();
        }

        private void addhitbuttonTreeMenuItem_Click(object sender, System.EventArgs e)
        {
            AddHitButton();
        }

        private void addformTreeMenuItem_DropDownItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            // newformMenuItem has its own Click handler, so it is skipped here. Every other entry
            // carries a deleted form node in Tag, and that node is restored.
            if (e.ClickedItem == newformMenuItem)
                return;

            AddForm((ComponentTreeNode)e.ClickedItem.Tag);
        }

        private void addpanelTreeMenuItem_Click(object sender, System.EventArgs e)
        {
            // A SkinPanel is added under the selected node with the next free skinPanel name.
            AddNewControl(this.treeView.SelectedNode, typeof(SkinPanel), "skinPanel");
        }

        private void bringtofrontTreeMenuItem_Click(object sender, System.EventArgs e)
        {
            // The node is removed and reinserted during the move, so it is selected again to keep
            // the grid and the marker on it.
            TreeNode node = this.treeView.SelectedNode;
            BringToFront(this.treeView.SelectedNode);
            this.treeView.SelectedNode = node;
        }

        private void cutTreeMenuItem_Click(object sender, System.EventArgs e)
        {
            // The selected node is remembered until a later paste.
            CutControl(this.treeView.SelectedNode);
        }

        private void deleteTreeMenuItem_Click(object sender, System.EventArgs e)
        {
            // DeleteComponent ignores a null selection.
            DeleteComponent(this.treeView.SelectedNode);
        }

        private void newformMenuItem_Click(object sender, System.EventArgs e)
        {
            // A new, uniquely named empty SkinForm is created and appended.
            AddForm();
        }

        private void pasteTreeMenuItem_Click(object sender, System.EventArgs e)
        {
            // The paste entry is enabled only when a cut node exists and the target accepts it.
            PasteControl(this.treeView.SelectedNode);
        }

        private void sendtobackTreeMenuItem_Click(object sender, System.EventArgs e)
        {
            // As with bring to front, the moved node is selected again after it is reinserted.
            TreeNode node = this.treeView.SelectedNode;
            SendToBack(node);
            this.treeView.SelectedNode = node;
        }

        private void addSelectedComponentMenuItem_Click(object sender, System.EventArgs e)
        {
            // Opens the component selection dialog without blocking the editor.
            ShowSelectComponentDialog();
        }

        private void getskinTreeMenuItem_Click(object sender, System.EventArgs e)
        {
            // Copies the selected component's skin for a later Apply.
            GetLastSkin();
        }

        private void setskinTreeMenuItem_Click(object sender, System.EventArgs e)
        {
            // Applies the copied skin to the selected component.
            SetLastSkin();
        }

        #region Helpers

        private void ComponentTree_ControlParentChanged(object sender, ControlParentChangedEventArgs args)
        {
            // When the tree reports that a node was removed, its view node is found by Tag and
            // taken out. The null check covers nodes that are no longer in the view.
            if (args.Node.Removed)
            {
                TreeNode chnode = this.GetTreeNode(args.Node);
                if (chnode != null)
                    chnode.Remove();
            }
        }

        #endregion

        #endregion

        #endregion
    }
}
