/*
 * An on-screen channel list dialog driven by remote-control keys, where typed digits narrow the
 * list and can start playback. Each digit is appended to NumberTextBox, the list is rebuilt, and a
 * single match is played at once. Otherwise m_LastNumberEnter is stamped so that IsRequestClose
 * plays a match once three seconds pass with no further keys. Left deletes a digit, or with
 * nothing typed steps to the previous tab page. Right steps to the next tab page of the main
 * form's channel-list tab control, but only outside global number mode.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

using DaldeRix.Skins;
using DaldeRix.Skins.Channels;

namespace ElmeVex {
public partial class OSDNewChannelListForm : OSDFormBase {
    private DaldeRix.Skins.OSDChannelListView ChannelListView;
    private System.Windows.Forms.ImageList ChannelTreeImageList;
    private DaldeRix.Skins.SkinLabel skinLabel1;
    private DaldeRix.Skins.SkinLabel ChannelListNameLabel;
    private DaldeRix.Skins.SkinLabel NumberTextBox;
    private DaldeRix.Skins.SkinLabel skinLabel2;
		
#region Designer

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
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

private void InitializeComponent() {
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OSDNewChannelListForm));
			this.ChannelListView = new DaldeRix.Skins.OSDChannelListView();
			this.ChannelTreeImageList = new System.Windows.Forms.ImageList(this.components);
			this.skinLabel1 = new DaldeRix.Skins.SkinLabel();
			this.ChannelListNameLabel = new DaldeRix.Skins.SkinLabel();
			this.NumberTextBox = new DaldeRix.Skins.SkinLabel();
			this.skinLabel2 = new DaldeRix.Skins.SkinLabel();
			this.SuspendLayout();
			// 
			// ChannelListView
			// 
			this.ChannelListView.BorderStyle = System.Windows.Forms.BorderStyle.None;
			// ChannelNodeStyleSettingsBase
			this.ChannelListView.ChannelCompactStyle.Height = 20;
			// ElementStyleSettings
			this.ChannelListView.ChannelCompactStyle.Selected.Number.Visible = false;
			// ElementStyleSettings
			this.ChannelListView.ChannelCompactStyle.Unselected.Caption.Bounds = new System.Drawing.Rectangle(21, 0, 852, 25);
			// TextStyleSettings
			this.ChannelListView.ChannelCompactStyle.Unselected.Caption.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			// TextStyleSettings
			this.ChannelListView.ChannelCompactStyle.Unselected.Description.ForeColor = System.Drawing.Color.DimGray;
			// ElementStyleSettings
			this.ChannelListView.ChannelCompactStyle.Unselected.Logo.Bounds = new System.Drawing.Rectangle(872, 2, 40, 21);
			this.ChannelListView.ChannelCompactStyle.Unselected.Number.DigitsCount = 0;
			// ElementStyleSettings
			this.ChannelListView.ChannelCompactStyle.Unselected.Number.Visible = false;
			// ElementStyleSettings
			this.ChannelListView.ChannelCompactStyle.Unselected.Type.Bounds = new System.Drawing.Rectangle(1, 0, 18, 18);
			// ChannelNodeStyleSettingsBase
			this.ChannelListView.ChannelLargeStyle.Height = 30;
			// ElementStyleSettings
			this.ChannelListView.ChannelLargeStyle.Unselected.Caption.Bounds = new System.Drawing.Rectangle(60, 1, 702, 13);
			// TextStyleSettings
			this.ChannelListView.ChannelLargeStyle.Unselected.Caption.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			// ElementStyleSettings
			this.ChannelListView.ChannelLargeStyle.Unselected.Description.Bounds = new System.Drawing.Rectangle(60, 17, 817, 12);
			// TextStyleSettings
			this.ChannelListView.ChannelLargeStyle.Unselected.Description.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(50)))), ((int)(((byte)(50)))), ((int)(((byte)(50)))));
			this.ChannelListView.ChannelLargeStyle.Unselected.Description.ShadowColor = System.Drawing.Color.DimGray;
			// ElementStyleSettings
			this.ChannelListView.ChannelLargeStyle.Unselected.EpgState.Bounds = new System.Drawing.Rectangle(0, 21, 55, 5);
			// ElementStyleSettings
			this.ChannelListView.ChannelLargeStyle.Unselected.Logo.Bounds = new System.Drawing.Rectangle(882, 1, 40, 28);
			// ElementStyleSettings
			this.ChannelListView.ChannelLargeStyle.Unselected.Number.Bounds = new System.Drawing.Rectangle(1, 1, 35, 15);
			this.ChannelListView.ChannelLargeStyle.Unselected.Number.DigitsCount = 0;
            this.ChannelListView.ChannelLargeStyle.Unselected.Number.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// ElementStyleSettings
			this.ChannelListView.ChannelLargeStyle.Unselected.Type.Bounds = new System.Drawing.Rectangle(36, 1, 18, 18);
			// 
			// FolderStyle
			// 
			this.ChannelListView.FolderStyle.CollapsedImage = ((System.Drawing.Image)(resources.GetObject("ChannelListView.FolderStyle.CollapsedImage")));
			this.ChannelListView.FolderStyle.ExpendedImage = ((System.Drawing.Image)(resources.GetObject("ChannelListView.FolderStyle.ExpendedImage")));
			// ChannelNodeStyleSettingsBase
			this.ChannelListView.FolderStyle.Height = 20;
			// StateStyleSettings
			this.ChannelListView.FolderStyle.Unselected.BackColor = System.Drawing.Color.LightSkyBlue;
			// TextStyleSettings
			this.ChannelListView.FolderStyle.Unselected.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.ChannelListView.ImageList = this.ChannelTreeImageList;
			resources.ApplyResources(this.ChannelListView, "ChannelListView");
			this.ChannelListView.Name = "ChannelListView";
			// ScrollBarStyleSettings
			this.ChannelListView.ScrollBarStyleSettings.HScrollBarVisibility = DaldeRix.Skins.ScrollBarVisibility.Never;
			this.ChannelListView.UpdateNode += new UpdateChannelInfoEventHandler(ChannelsListView_UpdateNode);
			this.ChannelListView.RetriveVirtualChannelNode += new RetrieveVirtualChannelNodeEventHandler(ChannelListView_RetriveVirtualChannelNode);
			// 
			// ChannelTreeImageList
			// 
			this.ChannelTreeImageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ChannelTreeImageList.ImageStream")));
			this.ChannelTreeImageList.TransparentColor = System.Drawing.Color.Transparent;
			this.ChannelTreeImageList.Images.SetKeyName(0, "Folder");
			this.ChannelTreeImageList.Images.SetKeyName(1, "Radio");
			this.ChannelTreeImageList.Images.SetKeyName(2, "WTV");
			this.ChannelTreeImageList.Images.SetKeyName(3, "STV");
			this.ChannelTreeImageList.Images.SetKeyName(4, "INV_FTA");
			this.ChannelTreeImageList.Images.SetKeyName(5, "INV_ENCRYPTED");
			this.ChannelTreeImageList.Images.SetKeyName(6, "Adult");
			// 
			// skinLabel1
			// 
			this.skinLabel1.BackColor = System.Drawing.Color.DeepSkyBlue;
			resources.ApplyResources(this.skinLabel1, "skinLabel1");
			this.skinLabel1.Name = "skinLabel1";
			// 
			// ChannelListNameLabel
			// 
			this.ChannelListNameLabel.BackColor = System.Drawing.Color.LightBlue;
			resources.ApplyResources(this.ChannelListNameLabel, "ChannelListNameLabel");
			this.ChannelListNameLabel.Name = "ChannelListNameLabel";
			// 
			// NumberTextBox
			// 
			this.NumberTextBox.BackColor = System.Drawing.Color.White;
			this.NumberTextBox.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			resources.ApplyResources(this.NumberTextBox, "NumberTextBox");
			this.NumberTextBox.Name = "NumberTextBox";
			// 
			// skinLabel2
			// 
			resources.ApplyResources(this.skinLabel2, "skinLabel2");
			this.skinLabel2.BackColor = System.Drawing.Color.DeepSkyBlue;
			this.skinLabel2.Name = "skinLabel2";
			// 
            // OSDChannelListForm
            // 
			((System.Windows.Forms.ContainerControl)this).AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.NumberTextBox);
			this.Controls.Add(this.skinLabel2);
			this.Controls.Add(this.ChannelListNameLabel);
			this.Controls.Add(this.skinLabel1);
			this.Controls.Add(this.ChannelListView);
			this.Left = 160;
			this.Name = "OSDNewChannelListForm";
			this.Top = 38;
			this.FormClosed += new FormClosedEventHandler(OSDChannelListForm_FormClosed);
			this.Load += new System.EventHandler(OSDChannelListForm_Load);
			this.ResumeLayout(false);
            this.PerformLayout();

		}
		
#endregion
    public override bool IsDialogWnd() { return true; }
    public override bool IsAutoHideMode() { return false; }
		
    private TabControl GetParentTabContol() {
        return ((MainForm)Program._m).GetChannelListTabControl();
    }

    /// <summary>
    /// m_bGlobalNumberMode is true while InitializeComponent runs, then is replaced by the
    /// manager's setting. m_LastNumberEnter starts at MaxValue so that IsRequestClose does not
    /// auto-play before any digit is typed.
    /// </summary>
    public OSDNewChannelListForm() {
        m_bGlobalNumberMode = true;
        m_LastNumberEnter = DateTime.MaxValue;
        InitializeComponent();
        m_bGlobalNumberMode = OSDManager.manager.m_bCreateChannelListInGlobalMode;
        ChannelListView.ExpandMode = ExpandMode.ExpandFirst;
        m_bForDesign = false;
        m_SourceTree = new ChannelSourceTree();
        m_LastNumberEnter = DateTime.MaxValue;
    }
	
    void OSDChannelListForm_Load(object sender, EventArgs e)
    {
        NumberTextBox.Text = "";
        // In global number mode the list starts with no rows until digits are entered; otherwise
        // it is filled straight away.
        if (m_bGlobalNumberMode) {
            ChannelListView.VirtualSize = 0;
        } else {
            UpdateChannelList();
        }
    }
    private void UpdateView() {
        UpdateChannelList();
    }

    
	public override bool SendRcKey(EKeys key)
    {
        ChannelNode node = ChannelListView.SelectedNode;
        // Every key cancels a pending auto-play, and only the digit branch re-arms it, so any
        // other key stops the three-second timer.
        m_LastNumberEnter = DateTime.MaxValue;
        //to allow to change the current tv channel in the lists view mode
        bool bReverseNumberChange = (key == EKeys.Left && NumberTextBox.Text.Length == 0);
        // Rewriting the key to Right sends it through the tab-switching branch, where
        // bReverseNumberChange makes it step backward.
        if (bReverseNumberChange) {
            key = EKeys.Right;
        }
        
        switch (key)
        {
            case EKeys.Zero:
            case EKeys.One:
            case EKeys.Two:
            case EKeys.Three:
            case EKeys.Four:
            case EKeys.Five:
            case EKeys.Six:
            case EKeys.Seven:
            case EKeys.Eight:
            case EKeys.Nine:
                if (!m_bGlobalNumberMode) {
					ChannelListView.ExpandMode = ExpandMode.ExpandFolderTillCurrentChannelInclusive;
				}
                // Appends the key's integer value as text, so a key whose value is 7 adds "7".
                NumberTextBox.Text = NumberTextBox.Text + ((int) key);
				
				UpdateView();
				
				Channel new_chan = null;
				// Playback is immediate only when FindChannels reports exactly one match; with
				// several matches, the wait in IsRequestClose decides.
				if (m_SourceTree.FindChannels(ref new_chan) == 1 && new_chan != null) {
                    new_chan.Play(ChannelPlayMode.Normal);
                    return true; //channel was changed, close
                }
                m_LastNumberEnter = DateTime.Now;
                break;
            case EKeys.Left:
                if (NumberTextBox.Text.Length > 0) {
					NumberTextBox.Text = NumberTextBox.Text.Substring(0, NumberTextBox.Text.Length - 1);
                    if (!m_bGlobalNumberMode && NumberTextBox.Text.Length == 0) {
						ChannelListView.ExpandMode = ExpandMode.ExpandFirst;
					}
					UpdateView();
                }
                break;
            case EKeys.Right:
                if (!m_bGlobalNumberMode) {
                    if (GetParentTabContol() != null && GetParentTabContol().TabPages.Count > 1) {
                        int index = GetParentTabContol().SelectedIndex;
                        if (!bReverseNumberChange) {
                            index++;
                        } else {
                            index--;
                        }
                        // Wraps in both directions: with 3 pages, moving forward from index 2
                        // gives 3 and wraps to 0, and moving back from 0 gives -1 and wraps to 2.
                        if (index < 0) {
                            index = GetParentTabContol().TabPages.Count - 1;
                        }
                        if (index >= GetParentTabContol().TabPages.Count) {
                            index = 0;
                        }
                        GetParentTabContol().SelectedIndex = index;
                        UpdateChannelList();
					}
				}
                break;
            case EKeys.Ok:
                {
                    // Returning true asks the form to close. A folder only toggles its expansion
                    // and returns false, so the list stays open. Ok never reaches base.SendRcKey.
                    if (node == null) return true;
                    Channel chan = (Channel) node.Tag;
                    if (chan.Type == Channel.EType.Folder)
                    {
                        if (node.IsExpanded)
                            node.Collapse();
                        else
                            node.Expand();
                        return false;
                    }
                    chan.Play(ChannelPlayMode.Normal);
                    return true;
                }
            case EKeys.Up:
                ChannelListView.GotoUp();
                break;
            case EKeys.Down:                
                ChannelListView.GotoDown();
                break;
        }

        // Digits without a single match, Left, Right, Up and Down all end up here.
        return base.SendRcKey(key);
    }
            
    void OSDChannelListForm_FormClosed(object sender, FormClosedEventArgs e)
    {
        ChannelListView.ClearAndDisposeNodes();
    }
    
    public override bool IsRequestClose(DateTime now, TimeSpan visible_time) {
        Channel new_chan = null;
		// While m_LastNumberEnter is MaxValue, now minus it is negative, so this branch cannot
		// fire until a digit has been typed and three seconds have passed.
		if ((now - m_LastNumberEnter > TimeSpan.FromSeconds(3)) &&
            (m_SourceTree.FindChannels(ref new_chan) > 0) &&
            new_chan != null
            ) {
            new_chan.Play(ChannelPlayMode.Normal);
            return true;
        }
        return base.IsRequestClose(now, visible_time);
    }
}
}
