/*
 * Lets the user edit the DiSEqC port tree held by DVBTuner.Instance.DiseqManager and pick one of
 * four graph presets. The TreeView is rebuilt from the manager, cast to a PortNode that fills the
 * node collection itself, after each add, edit or preset change. Nodes with a null Tag are empty
 * slots that the add buttons or a double-click fill, while tagged nodes are ports that can be
 * edited or deleted. OK and Cancel are forwarded to the manager.
 */
using DvbDiseqNet = ElmeVex.Diseq;
using ElmeVex.BetaTuner;

namespace ElmeVex
{
    using ElmeVex.Utilities;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    public class DiseqManagerForm : Form
    {
        // Fields
        private IContainer components;
        private TreeView TreeView;
        private GroupBox groupBox1;
        private RadioButton CustomRadioButton;
        private RadioButton PositionerRadioButton;
        private RadioButton SwitchRadioButton;
        private RadioButton NoneRadioButton;
        private Button OkButton;
        private Button CancleButton;
        private ImageList imageList1;
        private Button PropertiesButton;
        private Button DeleteButton;
        private Button AddPositionerButton;
        private Button AddSwitchButton;
        private Button AddLnbButton;

        // Methods
        public DiseqManagerForm()
        {
            // Translation runs after InitializeComponent so the controls exist when the window is
            // translated.
            this.InitializeComponent();
            LanguageUtility.TranslateWindow(this);
        }

        private void AddLnbButton_Click(object sender, EventArgs e)
        {
            // An empty slot is a node with no Tag; its parent's Tag is the PortNode owning the
            // slot and becomes the new port's holder.
            if ((this.TreeView.SelectedNode != null) && (this.TreeView.SelectedNode.Tag == null))
            {
                this.AddPort(new BetaTuner.PortLnb((BetaTuner.PortNode)this.TreeView.SelectedNode.Parent.Tag));
                this.PaintNodes();
            }
        }

        private void AddPositionerButton_Click(object sender, EventArgs e)
        {
            if ((this.TreeView.SelectedNode != null) && (this.TreeView.SelectedNode.Tag == null))
            {
                this.AddPort(new BetaTuner.PortPositioner((BetaTuner.PortNode)this.TreeView.SelectedNode.Parent.Tag));
                this.PaintNodes();
            }
        }

        private void AddSwitchButton_Click(object sender, EventArgs e)
        {
            if ((this.TreeView.SelectedNode != null) && (this.TreeView.SelectedNode.Tag == null))
            {
                this.AddPort(new BetaTuner.PortSwitch((BetaTuner.PortNode)this.TreeView.SelectedNode.Parent.Tag));
                this.PaintNodes();
            }
        }

        /// <summary>
        /// Shows the new port's dialog; only if the user accepts is the port stored in its holder
        /// at the selected node's index (the slot's position among its siblings) and the tree
        /// rebuilt, otherwise it is not stored.
        /// </summary>
        private bool AddPort(BetaTuner.PortNode NewPort)
        {
            if (NewPort.ShowDialog(this))
            {
                int index = this.TreeView.SelectedNode.Index;
                NewPort.Holder.SetPort(index, NewPort);
                this.RefreshTreeView(NewPort);
                return true;
            }
            return false;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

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
            this.TreeView.DoubleClick += new System.EventHandler(this.DiseqTreeView_DoubleClick);
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "image0");
            this.imageList1.Images.SetKeyName(1, "image1");
            this.imageList1.Images.SetKeyName(2, "image2");
            this.imageList1.Images.SetKeyName(3, "image3");
            this.imageList1.Images.SetKeyName(4, "image4");
            this.imageList1.Images.SetKeyName(5, "image5");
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
            this.CustomRadioButton.CheckedChanged += new System.EventHandler(this.DiseqRadioButton_CheckedChanged);
            // 
            // PositionerRadioButton
            // 
            resources.ApplyResources(this.PositionerRadioButton, "PositionerRadioButton");
            this.PositionerRadioButton.Name = "PositionerRadioButton";
            this.PositionerRadioButton.TabStop = true;
            this.PositionerRadioButton.UseVisualStyleBackColor = true;
            this.PositionerRadioButton.CheckedChanged += new System.EventHandler(this.DiseqRadioButton_CheckedChanged);
            // 
            // SwitchRadioButton
            // 
            resources.ApplyResources(this.SwitchRadioButton, "SwitchRadioButton");
            this.SwitchRadioButton.Name = "SwitchRadioButton";
            this.SwitchRadioButton.TabStop = true;
            this.SwitchRadioButton.UseVisualStyleBackColor = true;
            this.SwitchRadioButton.CheckedChanged += new System.EventHandler(this.DiseqRadioButton_CheckedChanged);
            // 
            // NoneRadioButton
            // 
            resources.ApplyResources(this.NoneRadioButton, "NoneRadioButton");
            this.NoneRadioButton.Name = "NoneRadioButton";
            this.NoneRadioButton.TabStop = true;
            this.NoneRadioButton.UseVisualStyleBackColor = true;
            this.NoneRadioButton.CheckedChanged += new System.EventHandler(this.DiseqRadioButton_CheckedChanged);
            // 
            // OkButton
            // 
            this.OkButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            resources.ApplyResources(this.OkButton, "OkButton");
            this.OkButton.Name = "OkButton";
            this.OkButton.UseVisualStyleBackColor = true;
            this.OkButton.Click += new System.EventHandler(this.DiseqManagerForm_OK);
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
            this.Shown += new System.EventHandler(this.DiseqManagerForm_Shown);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Without a DiSEqC device (GetDiseqDevice returns null) only Custom stays enabled, and the
        /// manager is forced to the custom preset whatever it reported.
        /// </summary>
        private void DiseqManagerForm_Shown(object sender, EventArgs e)
        {
            this.RefreshTreeView();
            // The CheckedChanged handler sets these again, but only if a checked state below
            // actually changes.
            this.AddPositionerButton.Enabled = this.CustomRadioButton.Checked;
            this.AddSwitchButton.Enabled = this.CustomRadioButton.Checked;
            bool flag = DVBTuner.Instance.DiseqManager.GetDiseqDevice() != null;
            this.NoneRadioButton.Enabled = flag;
            this.SwitchRadioButton.Enabled = flag;
            this.PositionerRadioButton.Enabled = flag;
            // Checking a button raises DiseqRadioButton_CheckedChanged, which reapplies the same
            // preset; since the preset is unchanged the tree is not rebuilt twice.
            switch (DVBTuner.Instance.DiseqManager.CheckGraphPresset())
            {
                case DvbDiseqNet.EGraphPresset.DiseqNoneGraphPresset:
                    this.NoneRadioButton.Checked = true;
                    break;

                case DvbDiseqNet.EGraphPresset.DiseqSwitchGraphPresset:
                    this.SwitchRadioButton.Checked = true;
                    break;

                case DvbDiseqNet.EGraphPresset.DiseqPositionerGraphPresset:
                    this.PositionerRadioButton.Checked = true;
                    break;

                case DvbDiseqNet.EGraphPresset.DiseqCustomGraphPresset:
                    this.CustomRadioButton.Checked = true;
                    break;
            }
            if (!flag)
            {
                this.CustomRadioButton.Checked = true;
                DVBTuner.Instance.DiseqManager.GraphPresset(DvbDiseqNet.EGraphPresset.DiseqCustomGraphPresset);
            }
        }

        /// <summary>
        /// Radio buttons raise this for the button being unchecked too, so only the newly checked
        /// one acts. The tree is rebuilt only if the preset read back differs from before, e.g.
        /// checking Switch while the switch preset is already active leaves it as is. Adding
        /// switches and positioners is allowed only under the custom preset.
        /// </summary>
        private void DiseqRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            if (((RadioButton)sender).Checked)
            {
                DvbDiseqNet.EGraphPresset old = DVBTuner.Instance.DiseqManager.CheckGraphPresset();
                if (sender == this.NoneRadioButton)
                {
                    DVBTuner.Instance.DiseqManager.GraphPresset(DvbDiseqNet.EGraphPresset.DiseqNoneGraphPresset);
                }
                if (sender == this.SwitchRadioButton)
                {
                    DVBTuner.Instance.DiseqManager.GraphPresset(DvbDiseqNet.EGraphPresset.DiseqSwitchGraphPresset);
                }
                if (sender == this.PositionerRadioButton)
                {
                    DVBTuner.Instance.DiseqManager.GraphPresset(DvbDiseqNet.EGraphPresset.DiseqPositionerGraphPresset);
                }
                if (sender == this.CustomRadioButton)
                {
                    DVBTuner.Instance.DiseqManager.GraphPresset(DvbDiseqNet.EGraphPresset.DiseqCustomGraphPresset);
                }
                if (old != DVBTuner.Instance.DiseqManager.CheckGraphPresset())
                {
                    this.RefreshTreeView();
                }
                this.AddPositionerButton.Enabled = this.CustomRadioButton.Checked;
                this.AddSwitchButton.Enabled = this.CustomRadioButton.Checked;
            }
        }

        /// <summary>
        /// Opens an existing port's properties, or on an empty slot adds an LNB.
        /// </summary>
        private void DiseqTreeView_DoubleClick(object sender, EventArgs e)
        {
            if (this.TreeView.SelectedNode != null)
            {
                if (this.TreeView.SelectedNode.Tag != null)
                {
                    this.PropertiesButton_Click(sender, e);
                }
                else
                {
                    this.AddLnbButton_Click(sender, e);
                }
                this.PaintNodes();
            }
        }

        /// <summary>
        /// The root port (PtRoot) cannot be deleted. Its slot in the holder is set to null and the
        /// holder is given the tree node to remove; if FindPort returns -1 nothing changes. The
        /// tree is recoloured here, not rebuilt.
        /// </summary>
        private void DeleteButton_Click(object sender, EventArgs e)
        {
            if ((this.TreeView.SelectedNode != null) && (this.TreeView.SelectedNode.Tag != null))
            {
                BetaTuner.PortNode port = (BetaTuner.PortNode)this.TreeView.SelectedNode.Tag;
                if (port.GetID() != DvbDiseqNet.EObjID.PtRoot)
                {
                    BetaTuner.PortNode holder = port.Holder;
                    int index = holder.FindPort(port);
                    if (index > -1)
                    {
                        holder.SetPort(index, null);
                        holder.Remove(this.TreeView.SelectedNode);
                    }

                    this.PaintNodes();
                }
            }
        }

        /// <summary>
        /// Both dialog buttons close the form through their DialogResult; these handlers only
        /// notify the manager.
        /// </summary>
        private void DiseqManagerForm_OK(object sender, EventArgs e)
        {
            DVBTuner.Instance.DiseqManager.OnOKButtonClicked();
        }

        private void CancleButton_Click(object sender, EventArgs e)
        {
            DVBTuner.Instance.DiseqManager.OnCanceldButtonClicked();
        }

        /// <summary>
        /// Colours only top-level nodes: red when the Tag, read as a MumudvbTuner, is in the
        /// manager's LNB list, otherwise the TreeView's own colour; a null Tag is never red.
        /// </summary>
        private void PaintNodes()
        {
            List<MumudvbTuner> lnbHolders = DVBTuner.Instance.DiseqManager.GetAllLnbs();
            foreach (TreeNode root in this.TreeView.Nodes)
            {
                MumudvbTuner Tag = (MumudvbTuner)root.Tag;
                bool paintit = false;

                if ((Tag != null) &&
                    (lnbHolders.IndexOf(Tag) >= 0))
                {
                    paintit = true;
                }

                root.ForeColor = paintit ? Color.Red : TreeView.ForeColor;
            }
        }

        /// <summary>
        /// Recreates the whole tree from the manager's root PortNode, then expands it and reapplies
        /// the red marking.
        /// </summary>
        private void RefreshTreeView()
        {
            this.TreeView.Nodes.Clear();
            ((BetaTuner.PortNode)DVBTuner.Instance.DiseqManager).CreateTreeNode(this.TreeView.Nodes);

            this.TreeView.ExpandAll();
            this.PaintNodes();
        }

        /// <summary>
        /// The port argument is not used; the whole tree is rebuilt.
        /// </summary>
        private void RefreshTreeView(BetaTuner.PortNode pPort)
        {
            this.RefreshTreeView();
        }

        /// <summary>
        /// Rebuilds the tree only if the port's dialog is accepted; empty slots are ignored.
        /// </summary>
        private void PropertiesButton_Click(object sender, EventArgs e)
        {
            if ((this.TreeView.SelectedNode != null) && (this.TreeView.SelectedNode.Tag != null))
            {
                BetaTuner.PortNode pPort = (BetaTuner.PortNode)this.TreeView.SelectedNode.Tag;
                if (pPort.ShowDialog(this))
                {
                    this.RefreshTreeView(pPort);
                }
            }
        }
    }
}
