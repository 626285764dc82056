/*
 * Edits the tuner wiring tree held by CDiseqManager._m. The tree view is rebuilt from the manager,
 * the preset radio buttons change the manager's preset as soon as they are clicked, and the add,
 * delete and properties buttons change ports on the parent chain of the selected node. Because
 * edits go straight into the shared manager, Cancel reloads it from file and OK saves it. On show
 * the form records the scan points. On OK, each satellite position that is new since then and has
 * no channels in CMainChList._m gets channels from the packed standard satellite list, merged in
 * automatically.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using System.Collections.Generic;

using MinoBex;
using ElmeVex.Diseq;
using ChFormat;

namespace ElmeVex
{
    public class DiseqManagerForm : System.Windows.Forms.Form
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.TreeView TreeView;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.RadioButton CustomRadioButton;
        private System.Windows.Forms.RadioButton PositionerRadioButton;
        private System.Windows.Forms.RadioButton SwitchRadioButton;
        private System.Windows.Forms.RadioButton NoneRadioButton;
        private System.Windows.Forms.Button OkButton;
        private System.Windows.Forms.Button CancleButton;
        private System.Windows.Forms.ImageList imageList1;
        private System.Windows.Forms.Button PropertiesButton;
        private System.Windows.Forms.Button DeleteButton;
        private System.Windows.Forms.Button AddPositionerButton;
        private System.Windows.Forms.Button AddSwitchButton;
        private System.Windows.Forms.Button AddLnbButton;
        
        public DiseqManagerForm()
        {            
            InitializeComponent();
            ColorScheme.Apply(this);
        }
        
        /// <summary>
        /// Scan points recorded in OnShow; OkButton_Click compares them with the points after
        /// saving to find newly added satellite positions.
        /// </summary>
        private List<CDynamicListFilterItem> m_ScanPointOnStart = new List<CDynamicListFilterItem>();

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if (components != null) 
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }
        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DiseqManagerForm));
            this.TreeView = new System.Windows.Forms.TreeView();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.PropertiesButton = new System.Windows.Forms.Button();
            this.DeleteButton = new System.Windows.Forms.Button();
            this.AddPositionerButton = new System.Windows.Forms.Button();
            this.AddSwitchButton = new System.Windows.Forms.Button();
            this.AddLnbButton = new System.Windows.Forms.Button();
            this.CustomRadioButton = new System.Windows.Forms.RadioButton();
            this.PositionerRadioButton = new System.Windows.Forms.RadioButton();
            this.SwitchRadioButton = new System.Windows.Forms.RadioButton();
            this.NoneRadioButton = new System.Windows.Forms.RadioButton();
            this.OkButton = new System.Windows.Forms.Button();
            this.CancleButton = new System.Windows.Forms.Button();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // TreeView
            // 
            resources.ApplyResources(this.TreeView, "TreeView");
            this.TreeView.ImageList = this.imageList1;
            this.TreeView.Name = "TreeView";
            this.TreeView.DoubleClick += new System.EventHandler(this.TreeView_DoubleClick);
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "Lnb.ico");
            this.imageList1.Images.SetKeyName(1, "connection.ico");
            this.imageList1.Images.SetKeyName(2, "switch.ico");
            this.imageList1.Images.SetKeyName(3, "motor.ico");
            this.imageList1.Images.SetKeyName(4, "None.ico");
            this.imageList1.Images.SetKeyName(5, "unknownLNB.ico");
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.PropertiesButton);
            this.groupBox1.Controls.Add(this.DeleteButton);
            this.groupBox1.Controls.Add(this.AddPositionerButton);
            this.groupBox1.Controls.Add(this.AddSwitchButton);
            this.groupBox1.Controls.Add(this.AddLnbButton);
            this.groupBox1.Controls.Add(this.CustomRadioButton);
            this.groupBox1.Controls.Add(this.PositionerRadioButton);
            this.groupBox1.Controls.Add(this.SwitchRadioButton);
            this.groupBox1.Controls.Add(this.NoneRadioButton);
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // PropertiesButton
            // 
            resources.ApplyResources(this.PropertiesButton, "PropertiesButton");
            this.PropertiesButton.Name = "PropertiesButton";
            this.PropertiesButton.UseVisualStyleBackColor = true;
            this.PropertiesButton.Click += new System.EventHandler(this.PropertiesButton_Click);
            // 
            // DeleteButton
            // 
            resources.ApplyResources(this.DeleteButton, "DeleteButton");
            this.DeleteButton.Name = "DeleteButton";
            this.DeleteButton.UseVisualStyleBackColor = true;
            this.DeleteButton.Click += new System.EventHandler(this.DeleteButton_Click);
            // 
            // AddPositionerButton
            // 
            resources.ApplyResources(this.AddPositionerButton, "AddPositionerButton");
            this.AddPositionerButton.Name = "AddPositionerButton";
            this.AddPositionerButton.UseVisualStyleBackColor = true;
            this.AddPositionerButton.Click += new System.EventHandler(this.AddPositionerButton_Click);
            // 
            // AddSwitchButton
            // 
            resources.ApplyResources(this.AddSwitchButton, "AddSwitchButton");
            this.AddSwitchButton.Name = "AddSwitchButton";
            this.AddSwitchButton.UseVisualStyleBackColor = true;
            this.AddSwitchButton.Click += new System.EventHandler(this.AddSwitchButton_Click);
            // 
            // AddLnbButton
            // 
            resources.ApplyResources(this.AddLnbButton, "AddLnbButton");
            this.AddLnbButton.Name = "AddLnbButton";
            this.AddLnbButton.UseVisualStyleBackColor = true;
            this.AddLnbButton.Click += new System.EventHandler(this.AddLnbButton_Click);
            // 
            // CustomRadioButton
            // 
            resources.ApplyResources(this.CustomRadioButton, "CustomRadioButton");
            this.CustomRadioButton.Name = "CustomRadioButton";
            this.CustomRadioButton.TabStop = true;
            this.CustomRadioButton.UseVisualStyleBackColor = true;
            this.CustomRadioButton.CheckedChanged += new System.EventHandler(this.OnCheckChange);
            // 
            // PositionerRadioButton
            // 
            resources.ApplyResources(this.PositionerRadioButton, "PositionerRadioButton");
            this.PositionerRadioButton.Name = "PositionerRadioButton";
            this.PositionerRadioButton.TabStop = true;
            this.PositionerRadioButton.UseVisualStyleBackColor = true;
            this.PositionerRadioButton.CheckedChanged += new System.EventHandler(this.OnCheckChange);
            // 
            // SwitchRadioButton
            // 
            resources.ApplyResources(this.SwitchRadioButton, "SwitchRadioButton");
            this.SwitchRadioButton.Name = "SwitchRadioButton";
            this.SwitchRadioButton.TabStop = true;
            this.SwitchRadioButton.UseVisualStyleBackColor = true;
            this.SwitchRadioButton.CheckedChanged += new System.EventHandler(this.OnCheckChange);
            // 
            // NoneRadioButton
            // 
            resources.ApplyResources(this.NoneRadioButton, "NoneRadioButton");
            this.NoneRadioButton.Name = "NoneRadioButton";
            this.NoneRadioButton.TabStop = true;
            this.NoneRadioButton.UseVisualStyleBackColor = true;
            this.NoneRadioButton.CheckedChanged += new System.EventHandler(this.OnCheckChange);
            // 
            // OkButton
            // 
            this.OkButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            resources.ApplyResources(this.OkButton, "OkButton");
            this.OkButton.Name = "OkButton";
            this.OkButton.UseVisualStyleBackColor = true;
            this.OkButton.Click += new System.EventHandler(this.OkButton_Click);
            // 
            // CancleButton
            // 
            this.CancleButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.CancleButton, "CancleButton");
            this.CancleButton.Name = "CancleButton";
            this.CancleButton.UseVisualStyleBackColor = true;
            this.CancleButton.Click += new System.EventHandler(this.CancleButton_Click);
            // 
            // DiseqManagerForm
            // 
            this.AcceptButton = this.OkButton;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.CancleButton;
            this.Controls.Add(this.CancleButton);
            this.Controls.Add(this.OkButton);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.TreeView);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DiseqManagerForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Shown += new System.EventHandler(this.OnShow);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion

        private void OnShow(object Sender, EventArgs e)
        {
            UpdateTree();
            
            // The add buttons stay enabled only in Custom mode; OnCheckChange keeps them in step
            // later.
            AddPositionerButton.Enabled = this.CustomRadioButton.Checked;
            AddSwitchButton.Enabled = this.CustomRadioButton.Checked;

            // Without a current tuner tree the presets cannot be used, so their radio buttons are
            // disabled and Custom is forced below.
            bool IsPresetEnabled = (CDiseqManager._m.GetCurTunerTree() != null);           
            NoneRadioButton.Enabled = IsPresetEnabled;
            SwitchRadioButton.Enabled = IsPresetEnabled;
            PositionerRadioButton.Enabled = IsPresetEnabled;

            // Setting Checked here raises OnCheckChange, which writes the same preset back and
            // rebuilds the tree only if the preset changed.
            switch (CDiseqManager._m.GetPresset())
            {
                case EGraphPresset.None:
                    {
                        NoneRadioButton.Checked = true;
                        break;
                    }
                case EGraphPresset.Switch:
                    {
                        SwitchRadioButton.Checked = true;
                        break;
                    }
                case EGraphPresset.Positioner:
                    {
                        PositionerRadioButton.Checked = true;
                        break;
                    }
                case EGraphPresset.Custom:
                    {
                        CustomRadioButton.Checked = true;
                        break;
                    }
            }

            if (false == IsPresetEnabled)
            {
                CustomRadioButton.Checked = true; // Force Custom
                CDiseqManager._m.SetPresset(EGraphPresset.Custom);
            }

            // Taken after any forced preset change, so OK compares against the state the user
            // actually started editing from.
            CDiseqManager._m.GetScanPoints(default(CDynamicListFilterItem), m_ScanPointOnStart);
        }

        private void OnCheckChange(Object Sender, EventArgs e)
        {
            // A radio button switch raises CheckedChanged for both the button being cleared and
            // the one being set; only the newly checked one is handled.
            if (false == ((RadioButton)Sender).Checked)
                return;

            EGraphPresset SavePresset = CDiseqManager._m.GetPresset();

            if (Sender == NoneRadioButton)
                CDiseqManager._m.SetPresset(EGraphPresset.None);
            if (Sender == SwitchRadioButton)
                CDiseqManager._m.SetPresset(EGraphPresset.Switch);
            if (Sender == PositionerRadioButton)
                CDiseqManager._m.SetPresset(EGraphPresset.Positioner);
            if (Sender == CustomRadioButton)
                CDiseqManager._m.SetPresset(EGraphPresset.Custom);

            // The tree is rebuilt only on a real change, so reselecting the current preset keeps
            // the expanded tree as it is.
            if (SavePresset != CDiseqManager._m.GetPresset())
                UpdateTree();

            AddPositionerButton.Enabled = this.CustomRadioButton.Checked;
            AddSwitchButton.Enabled = this.CustomRadioButton.Checked;
        }

        /// <summary>
        /// Marks in red the top-level nodes whose link belongs to the preset's chain. Nested nodes
        /// are not visited, so they keep their existing color.
        /// </summary>
        private void UpdateTreeColor()
        {            
            List<CDiseqBaseChain> PresetChain = CDiseqManager._m.GetPressetChain();

            foreach (TreeNode Child in TreeView.Nodes)
            {
                CDiseqBaseChain Link = Child.Tag as CDiseqBaseChain;

                // Nodes without a CDiseqBaseChain tag, such as empty port placeholders, are never
                // marked.
                bool IsMember = (null != Link) && (0 <= PresetChain.IndexOf( Link ));

                Child.ForeColor = IsMember ? System.Drawing.Color.Red : TreeView.ForeColor;               
            }
        }

        /// <summary>
        /// Rebuilds all nodes from the manager. Any selection is lost, so callers must not use
        /// SelectedNode afterwards as if it were unchanged.
        /// </summary>
        private void UpdateTree()
        {
            TreeView.Nodes.Clear();

            CDiseqManager._m.CreateTreeNode(TreeView.Nodes);

            TreeView.ExpandAll();

            UpdateTreeColor();
        }

        private void UpdateData(CDiseqBaseChain Chain)
        {
            UpdateTree();
        }       

        /// <summary>
        /// A node with a link opens its properties. An empty port under a switch opens the switch's
        /// properties instead. Any other empty node starts adding an LNB on that port.
        /// </summary>
        private void TreeView_DoubleClick(object sender, EventArgs e)
        {
            if (TreeView.SelectedNode != null)
            {
                if (TreeView.SelectedNode.Tag != null)
                {
                    PropertiesButton_Click(sender, e);
                }
                else if ((TreeView.SelectedNode.Parent != null) &&
                         (TreeView.SelectedNode.Parent.Tag != null) &&
                         (((CDiseqBaseChain)TreeView.SelectedNode.Parent.Tag).GetID() == EObjID.OBJ_SWITCH))
                {
                    TreeView.SelectedNode = TreeView.SelectedNode.Parent;
                    PropertiesButton_Click(sender, e);
                }
                else
                {
                    AddLnbButton_Click(sender, e);
                }

                UpdateTreeColor();
            }
        }

        private void DeleteButton_Click(object sender, EventArgs e)
        {            
            if( (TreeView.SelectedNode != null) && (TreeView.SelectedNode.Tag != null) )
            {
                CDiseqBaseChain Link = (CDiseqBaseChain)TreeView.SelectedNode.Tag;

                // LNB nodes cannot be deleted; the click is ignored.
                if (Link.GetID() == EObjID.OBJ_LNB)
                { // Disable LNB deletion
                    return;
                }

                CDiseqBaseChain ParentLink = Link.GetParent();
                // The link's port index within its parent; -1 means the parent does not hold it,
                // and then nothing is removed.
                int index = ParentLink.GetLinkIdx(Link);
                if (index > -1)
                {                    
                    // The port is cleared before the tree node is removed, so the model and the
                    // view stay in step.
                    ParentLink.SetPort(index, null);
                    ParentLink.DeleteSubNode(TreeView.SelectedNode);
                }
                UpdateTreeColor();
            }
        }

        /// <summary>
        /// Returns true only when the chain's own dialog is accepted. The new chain is then placed
        /// in its parent's port at the selected node's position among its siblings, so the
        /// placeholder node's order must match the port numbering.
        /// </summary>
        private bool ShowLinkDialog(CDiseqBaseChain Chain)
        {
            if (Chain.ShowDialog(this))
            {                
                int Index = TreeView.SelectedNode.Index;
                Chain.GetParent().SetPort(Index, Chain);
                UpdateData(Chain);
                return true;
            }
            return false;
        }

        private void AddLnbButton_Click(object sender, EventArgs e)
        {
            // Adding only works on an empty placeholder node; the new LNB is parented to the link
            // that owns that placeholder.
            if ((TreeView.SelectedNode != null) && (TreeView.SelectedNode.Tag == null))
            {
                ShowLinkDialog(new CDiseqLnb((CDiseqBaseChain)TreeView.SelectedNode.Parent.Tag));
                UpdateTreeColor();
            }
        }

        private void OkButton_Click(object sender, EventArgs e)
        {
            // Saves first, so GetScanPoints below reports the configuration that was just stored.
            CDiseqManager._m.Save();

            List<CDynamicListFilterItem> RebootPointsList = new List<CDynamicListFilterItem>();
            List<CDynamicListFilterItem> CurrentPointList = new List<CDynamicListFilterItem>();
            CDiseqManager._m.GetScanPoints(default(CDynamicListFilterItem), CurrentPointList);

            // Keeps satellite points with a positive position whose position was absent at show
            // time and that CMainChList._m does not already contain. For example, with start
            // positions {1, 2} and current positions {1, 2, 3}, only position 3 is kept, unless
            // the channel list already holds it.
            for (int i = 0; i < CurrentPointList.Count; ++i)
            {
                if ((ETunerTypes.TYPE_SATELITE == CurrentPointList[i].m_DeviceID.m_Type)&&
                    (0 < CurrentPointList[i].m_Position))
                {                     
                    bool AddRow = false;

                    foreach(CDynamicListFilterItem Item in m_ScanPointOnStart)
                    {
                        CDynamicListFilterItem StartPoint = Item;


                        if ((ETunerTypes.TYPE_SATELITE == StartPoint.m_DeviceID.m_Type) &&
                            (StartPoint.m_Position == CurrentPointList[i].m_Position))
                        {
                            AddRow = true;
                            break;
                        }
                    }

                    if ((false == AddRow)&&
                        (false == CMainChList._m.IsContainID(CurrentPointList[i].m_Position)) )
                    {
                        RebootPointsList.Add(CurrentPointList[i]);
                    }
                }
            }

            if( 0 < RebootPointsList.Count )
            {
                try
                {                    
                    // UnziPack
                    String FilePath = CDiseqManager._m.GetPortFileName(ETunerTypes.TYPE_SATELITE);

                    String ZipFile = FilePath + "std.sat.pack";
                    String UnpackedFile = FilePath + "std.sat";
                    // Only the archive's first entry is looked at. It is extracted into the
                    // directory part of FilePath, overwriting the old file, unless the unpacked
                    // file exists and is at least as new as the entry.
                    if( File.Exists(ZipFile) )
                    {
                        Ionic.Zip.ZipFile SatStandardZip = new Ionic.Zip.ZipFile( ZipFile );

                        foreach( Ionic.Zip.ZipEntry Entry in SatStandardZip.Entries )
                        {
                            if (File.Exists(UnpackedFile) && !(Entry.CreationTime > File.GetCreationTime(UnpackedFile)))
                            {
                                break;
                            }

                            String UnzipDir = Path.GetDirectoryName(FilePath);

                            Entry.Extract( UnzipDir, Ionic.Zip.ExtractExistingFileAction.OverwriteSilently );
                            break;
                        }

                        SatStandardZip.Dispose();
                    }

                    // Runs even when no archive exists, in which case it loads whatever unpacked
                    // file is already present.
                    List<CChannel> InputList = ChFormat.List.LoadChannelList(UnpackedFile, "{standard}");

                    if (null != InputList)
                    {
                        foreach (CDynamicListFilterItem DeviceItem in RebootPointsList)
                        {
                            List<CChannel> UpdateChannels = new List<CChannel>();

                            for( int i = 0; i < InputList.Count; ++i )
                            {
                                // Standard channels for a satellite position are copied onto the
                                // new point's device, LNB and position. Their counter is reset and
                                // they are flagged updatable, then merged in auto-update mode, one
                                // point at a time.
                                if ((ETunerTypes.TYPE_SATELITE == InputList[i].m_ID.m_DevID.m_Type)&&
                                    (DeviceItem.m_Position == InputList[i].m_ID.GetPosition2()))
                                {
                                    CChannel Temp = InputList[i];
                                    Temp.m_ID.m_DevID = DeviceItem.m_DeviceID;
                                    Temp.m_ID.SetDvbChannelID2(Temp.m_Frequency, Temp.m_IsVertPol, (UInt16)DeviceItem.m_Lnb, (UInt16)DeviceItem.m_Position, Temp.m_ID.m_SID);
                                    Temp.m_ChCounter = 0;
                                    Temp.m_IsCanUpdate = true;

                                    UpdateChannels.Add(Temp);
                                }
                            }

                            if( 0 < UpdateChannels.Count )
                            {
                                List<CDynamicListFilterItem> SenglePointList = new List<CDynamicListFilterItem>();
                                SenglePointList.Add(DeviceItem);

                                CMainChList._m.VirtualList(this, UpdateChannels, SenglePointList, CMainChList.EUpdateChannelsMode.AutoUpdate);
                                CMainChList._m.Save();
                            }
                        }
                    }
                }
                catch { }
            }
            
        }

        private void CancleButton_Click(object sender, EventArgs e)
        {
            // Edits and preset changes were applied to the shared manager as they were made, so
            // reloading from file is what discards them.
            CDiseqManager._m.ReloadFromFile();
        }

        private void AddSwitchButton_Click(object sender, EventArgs e)
        {
            if ((TreeView.SelectedNode != null) && (TreeView.SelectedNode.Tag == null))
            {
                // Same placeholder rule as for adding an LNB: the switch is created under the link
                // that owns the selected empty port.
                ShowLinkDialog(new CDiseqSwitch((CDiseqBaseChain)TreeView.SelectedNode.Parent.Tag));
                UpdateTreeColor();
            }
        }

        private void AddPositionerButton_Click(object sender, EventArgs e)
        {
            if ((TreeView.SelectedNode != null) && (TreeView.SelectedNode.Tag == null))
            {
                ShowLinkDialog(new CDiseqPositioner((CDiseqBaseChain)TreeView.SelectedNode.Parent.Tag));
                UpdateTreeColor();
            }
        }

        /// <summary>
        /// Edits an existing link in place; the tree is rebuilt only if the link's dialog is
        /// accepted.
        /// </summary>
        private void PropertiesButton_Click(object sender, EventArgs e)
        {
            if ((TreeView.SelectedNode != null) && (TreeView.SelectedNode.Tag != null))
            {
                CDiseqBaseChain Link = (CDiseqBaseChain)TreeView.SelectedNode.Tag;

                if (Link.ShowDialog(this))
                {
                    UpdateData(Link);
                }
            }
        }               
    }
}
