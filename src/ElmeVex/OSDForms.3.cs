/*
 * Three on-screen display forms built on BaseOsdForm: a mute indicator, a volume bar and a channel
 * list driven by remote-control keys. Each form reads its state when it loads, and
 * UpdateImformation later refreshes it from Hardware.AudioState before calling the base class. The
 * channel list copies a two-level tree from AppContext._m.GetChannelTree into its own TreeView and
 * restores the selection. Enter, Up and Down move through that list, while Left and Right cycle
 * the application's tab pages and rebuild the list.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DaldeRix.Skins;

namespace ElmeVex
{
	public class OSDMuteForm : BaseOsdForm
	{
        #region Дизайнер
		private System.Windows.Forms.ImageList imageList1;
		private System.ComponentModel.IContainer components;
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OSDMuteForm));
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.MuteImage = new DaldeRix.Skins.SkinLabel();
            this.SuspendLayout();
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Fuchsia;
            this.imageList1.Images.SetKeyName(0, "MuteOff");
            this.imageList1.Images.SetKeyName(1, "MuteOn");
            // 
            // MuteImage
            // 
            resources.ApplyResources(this.MuteImage, "MuteImage");
            this.MuteImage.ImageList = this.imageList1;
            this.MuteImage.Name = "MuteImage";
            // 
            // OSDMuteForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Fuchsia;
            this.Controls.Add(this.MuteImage);
            this.Left = 30;
            this.Name = "OSDMuteForm";
            this.Opacity = 0;
            this.Top = 400;
            this.Load += new EventHandler(OSDMuteForm_Load);
            this.ResumeLayout(false);

		}
        #endregion
        /// <summary>
        /// Конструктор
        /// </summary>
        public OSDMuteForm()
		{
            // InitializeComponent then assigns a new container, which owns imageList1 and is
            // released in Dispose.
            components = null;
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
	
		}

        #region Методы формы

        private void OSDMuteForm_Load(object sender, System.EventArgs e)
        {
            UpdateImformation();
        }

        public override void UpdateImformation()
        {
            // Index 1 is the image keyed "MuteOn" and index 0 is "MuteOff", as set on imageList1
            // in InitializeComponent.
            MuteImage.ImageIndex = Hardware.AudioState.IsMuted() ? 1 : 0;

            base.UpdateImformation();
        }

        #endregion


		private DaldeRix.Skins.SkinLabel MuteImage;
	
	}

	public class OSDVolumeForm : BaseOsdForm
	{
		private DaldeRix.Skins.SkinProgressBar		VolumeProgressBar;
		private DaldeRix.Skins.SkinLabel SmIcon;

        #region Дизайнер
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}
		
		private  System.ComponentModel.IContainer components;
		[System.Diagnostics.DebuggerStepThrough()]
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OSDVolumeForm));
            DaldeRix.Skins.SkinRegionCollection skinRegionCollection1 = new DaldeRix.Skins.SkinRegionCollection(182, 22);
            this.VolumeProgressBar = new DaldeRix.Skins.SkinProgressBar();
            this.SmIcon = new DaldeRix.Skins.SkinLabel();
            this.SuspendLayout();
            // 
            // VolumeProgressBar
            // 
            resources.ApplyResources(this.VolumeProgressBar, "VolumeProgressBar");
            this.VolumeProgressBar.ImageTransparentColor = System.Drawing.Color.Empty;
            this.VolumeProgressBar.Maximum = 100;
            this.VolumeProgressBar.Minimum = 0D;
            this.VolumeProgressBar.Name = "VolumeProgressBar";
            this.VolumeProgressBar.ShowText = true;
            this.VolumeProgressBar.SkinRegions = skinRegionCollection1;
            this.VolumeProgressBar.StyleMode = DaldeRix.Skins.SkinProgressBarStyleMode.Horizontal;
            this.VolumeProgressBar.TabStop = false;
            this.VolumeProgressBar.Value = 0D;
            // 
            // SmIcon
            // 
            resources.ApplyResources(this.SmIcon, "SmIcon");
            this.SmIcon.Name = "SmIcon";
            // 
            // OSDVolumeForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Fuchsia;
            this.Controls.Add(this.SmIcon);
            this.Controls.Add(this.VolumeProgressBar);
            this.Left = 30;
            this.Name = "OSDVolumeForm";
            this.Opacity = 0;
            this.Top = 400;
            this.Load += new EventHandler(OSDVolumeForm_Load);
            this.ResumeLayout(false);

		}
        #endregion

        public OSDVolumeForm()
		{
            // InitializeComponent in this form never assigns components, so it stays null and
            // Dispose skips it.
            components = null;
			InitializeComponent();
  
		}
        #region Методы формы

        /// <summary>
        /// Обработчик события Load формы
        /// </summary>
        /// <param name="sender">Отправитель события</param>
        /// <param name="e">Параметры события</param>
        private void OSDVolumeForm_Load(object sender, System.EventArgs e)
        {
            UpdateImformation();
        }

        /// <summary>
        /// Обновление информации на экран
        /// </summary>
        public override void UpdateImformation()
        {

            // The designer gives the bar a range of 0 to 100.
            VolumeProgressBar.Value = (double)Hardware.AudioState.GetVolume();

            base.UpdateImformation();
        }

        #endregion
    }

    /// <summary>
    /// Форма - список каналов
    /// </summary>
    public class OSDChannelListForm : BaseOsdForm
    {
        #region Дизайнер
        private System.ComponentModel.IContainer components;
        private DaldeRix.Skins.SkinTreeView TreeView1;
        private DaldeRix.Skins.SkinLabel TreeNameLabel;
        private DaldeRix.Skins.SkinLabel skinLabel1;

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }


        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OSDChannelListForm));
            this.TreeView1 = new DaldeRix.Skins.SkinTreeView();
            this.TreeNameLabel = new DaldeRix.Skins.SkinLabel();
            this.skinLabel1 = new DaldeRix.Skins.SkinLabel();
            this.SuspendLayout();
            // 
            // TreeView1
            // 
            this.TreeView1.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.TreeView1.DrawMode = System.Windows.Forms.TreeViewDrawMode.OwnerDrawText;
            resources.ApplyResources(this.TreeView1, "TreeView1");
            this.TreeView1.FullRowSelect = true;
            this.TreeView1.HideSelection = false;
            this.TreeView1.MultiSelect = DaldeRix.Skins.TreeViewMultiSelect.SelectCtrl;
            this.TreeView1.Name = "TreeView1";
            this.TreeView1.Nodes.AddRange(new System.Windows.Forms.TreeNode[] {
            ((System.Windows.Forms.TreeNode)(resources.GetObject("TreeView1.Nodes")))});
            this.TreeView1.UnselnodeBorderColor = System.Drawing.Color.Black;
            // 
            // TreeNameLabel
            // 
            resources.ApplyResources(this.TreeNameLabel, "TreeNameLabel");
            this.TreeNameLabel.Name = "TreeNameLabel";
            // 
            // skinLabel1
            // 
            this.skinLabel1.BackColor = System.Drawing.Color.DeepSkyBlue;
            resources.ApplyResources(this.skinLabel1, "skinLabel1");
            this.skinLabel1.Name = "skinLabel1";
            // 
            // OSDChannelListForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.skinLabel1);
            this.Controls.Add(this.TreeNameLabel);
            this.Controls.Add(this.TreeView1);
            this.Left = 50;
            this.Name = "OSDChannelListForm";
            this.Top = 20;
            this.Load += new EventHandler(OSDChannelListForm_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
		/// <summary>
		/// Форма является диалоговым окном
		/// </summary>
		/// <returns>True</returns>
		public override bool IsDialogWnd()
		{
			return true;
		}


		public OSDChannelListForm()
		{							
            components = null;
			InitializeComponent();
            // This is set after InitializeComponent, so the image indexes that UpdateTreeView
            // copies from the source nodes refer to this shared list.
            TreeView1.ImageList = ChannelImages.m_ChannelTreeImageList;
           
		}

        /// <summary>
        /// Обработчик события Load формы
        /// </summary>
        /// <param name="sender">Отправитель события</param>
        /// <param name="e">Параметры события</param>
        private void OSDChannelListForm_Load(object sender, System.EventArgs e)
        {
            UpdateTreeView();
        }

        /// <summary>
		/// Обновление списка каналов
		/// </summary>
		private void UpdateTreeView()
		{
			// When this returns null, the view is left empty and the label blank.
			ChannelListTree channeltree=(ChannelListTree)AppContext._m.GetChannelTree();
			//
			//	Обновление дерева каналов
			//
			TreeView1.BeginUpdate();
			// Clearing inside BeginUpdate/EndUpdate means the whole rebuild repaints only once.
			TreeView1.Nodes.Clear();
            System.Windows.Forms.TreeNode tn = null;

			if (channeltree!=null)
			{
                // Only top-level nodes and their direct children are copied, and the Tag objects
                // are shared by reference.
                foreach (System.Windows.Forms.TreeNode ttemp in channeltree.Nodes) 
				{
                    System.Windows.Forms.TreeNode ntemp = TreeView1.Nodes.Add(ttemp.Text);
					ntemp.SelectedImageIndex = ntemp.ImageIndex = ttemp.ImageIndex;
					ntemp.Tag = ttemp.Tag;
					foreach (System.Windows.Forms.TreeNode tchnode in ttemp.Nodes)
					{
						System.Windows.Forms.TreeNode nchnode = ntemp.Nodes.Add(tchnode.Text);
						nchnode.Tag = tchnode.Tag;
						nchnode.ImageIndex = nchnode.SelectedImageIndex = tchnode.ImageIndex;
						// The selection is matched by reference among child nodes only. If the
						// source selects a top-level node, the fallback below applies.
						if (channeltree.SelectedNode==tchnode)
							tn = nchnode;
					}
				}
				TreeNameLabel.Text = channeltree.m_Parameters.TreeName;
				// When nothing matched, the first top-level node is selected.
				if (tn==null && TreeView1.Nodes.Count>0)
					tn = TreeView1.Nodes[0];
			}
			else
			{
				TreeNameLabel.Text="";
			}

			TreeView1.EndUpdate();
			//
			//	Корректировка Select ноды дерева каналов
			//			
			if (tn!=null) 
			{
				TreeView1.SelectedNode = tn;
				// Only a child node needs its group expanded and scrolled into view.
				if (tn.Parent!=null)
				{
				    tn.Parent.Expand();
					tn.EnsureVisible();
				}
			}
		}

        /// <summary>
        /// Enter returns without calling the base class. The other keys, including unhandled ones,
        /// end in base.SendRcKey.
        /// </summary>
        public override bool SendRcKey(Core.EKeys key)
        {

            System.Windows.Forms.TreeNode tn = TreeView1.SelectedNode;

            switch (key) 
            {				
                case Core.EKeys.Enter:// Кнопка Ок или Enter
                    // With no selection, Enter is consumed and does nothing.
                    if (tn == null)
                        return true;
                    // A node without a Tag is a group: Enter expands or collapses it and returns
                    // false. A channel node carries a ChannelItem whose ID is used to switch
                    // channels.
                    if (tn.Tag == null)
                    {
                        tn.Toggle();
                        return false;
                    }
                    Hardware.ChannelItem data = (Hardware.ChannelItem)tn.Tag;
                    EventHub._m.OnChannelChangeByID(data.ID, false);
                    return true;

                case Core.EKeys.Up:// Клавиша Up
                    if (tn != null)
                    {
                        // PrevVisibleNode skips children of collapsed groups and is null at the
                        // top, so the selection then stays put.
                        tn = tn.PrevVisibleNode;
                        if (tn != null) TreeView1.SelectedNode = tn;
                    }
                    break;

                case Core.EKeys.Down:// Клавиша Down
                    if (tn != null)
                    {
                        tn = tn.NextVisibleNode;
                        if (tn != null) TreeView1.SelectedNode = tn;
                    }
                    break;

                case Core.EKeys.Left:
                case Core.EKeys.Right:
                    // With one tab page or none, Left and Right do nothing here.
                    if(AppContext._m.GetTabControl()!=null && AppContext._m.GetTabControl().TabPages.Count>1)
                    {
                        int index=AppContext._m.GetTabControl().SelectedIndex;
                        if(key==Core.EKeys.Left)
                            index--;
                        else
                            index++;
                        // The index wraps around. With 3 pages, Left from 0 gives -1 and becomes
                        // 2, and Right from 2 gives 3 and becomes 0.
                        if(index<0) index=AppContext._m.GetTabControl().TabPages.Count-1;
                        if(index>=AppContext._m.GetTabControl().TabPages.Count) index=0;
                        AppContext._m.GetTabControl().SelectedIndex=index;
                        // After the tab changes, the list is reread from GetChannelTree.
                        UpdateTreeView();
                    }
                    break;



            }
            return base.SendRcKey(key);
        }

    }
}
