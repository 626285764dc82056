/*
 * Shows a remote-control driven channel tree as an on-screen dialog. The constructor takes the
 * global-number mode from the manager setting. On load that mode starts with an empty list, while
 * the other mode builds the tree at once. Digit keys build a number in NumberTextBox and rebuild
 * the tree through UpdateTree. Left, Right and Delete switch tabs of the channel-list TabControl.
 * The list view raises UpdateNode on a timer, and GetChannelInformation answers it with EPG text
 * and state.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DaldeRix.Skins;
using System.Xml.Serialization;
using DaldeRix.Skins.Channels;
using DaldeRix.Skins.TempCollections;
using DaldeRix.Skins.StyleModes;

namespace ElmeVex
{
   /// <summary>
   /// Класс для формы списка каналов.
   /// </summary>
   public partial class OSDNewChannelListForm : OSDWindow
   {
      #region Конструктор

      /// <summary>
      /// Конструктор.
      /// </summary>
      public OSDNewChannelListForm()
      {
         m_bGlobalNumberMode = true;
         InitializeComponent();
         m_bGlobalNumberMode = cProgManager.manager.m_bCreateChannelListInGlobalMode;
         ChannelListView.ExpandMode = ExpandMode.ExpandFirstLevel;
         m_bForDesign = false;
         m_SourceTree = new cProgManager.cOneChannelList();
         if (m_bForDesign)
         {
            ChannelListView.VirtualSize = 10;
            m_RadomForDesign = new Random();
         }
      }

      #endregion

      #region Работа со списком

      private void GetChannelInformation(Object Sender, UpdateChannelInfoEventArgs EventArgs)
      {
         // Cleared first so that every early return reports no change to the list view.
         EventArgs.Updated = false;
         // EPG data is only queried while the current list's parameters report waiting for EPG.
         if (m_SourceTree == null || m_SourceTree.m_Parameters == null || !m_SourceTree.m_Parameters.IsWaitEpg())
            return;

         // The cast assumes every node tag is a ChannelTreeNodeTag; any other tag type throws
         // InvalidCastException.
         cProgManagerNg.ChannelTreeNodeTag Node = (cProgManagerNg.ChannelTreeNodeTag)EventArgs.Node.Tag;

         if (Node.Type != cProgManagerNg.ChannelTreeNodeTag.EType.Channel)
            return;

         string strInfo = "";
         int NewEpgState = -1;
         EpgStorage.EpgManager.GetCurrentStateOfChannel(Node.GetChannelId().m_nChannelID, ref strInfo, ref NewEpgState);
         // Reports a change only if the state or text differs, so state 2 with the same
         // description as before yields false and no redraw is requested.
         EventArgs.Updated = EventArgs.Node.Info.EpgState != NewEpgState || EventArgs.Node.Info.Description != strInfo;
         EventArgs.Node.Info.Description = strInfo;
         EventArgs.Node.Info.EpgState = NewEpgState;
      }


      private void OSDChannelListForm_Load(object sender, EventArgs e)
      {
         NumberTextBox.Text = "";

         // In global-number mode the list stays empty (VirtualSize 0) until digits are typed.
         if (m_bGlobalNumberMode)
         {
            ChannelListView.VirtualSize = 0;
            return;
         }
         UpdateTree();
      }

      #endregion

      #region Функции для окна

      public override bool IsDialogWnd()
      {
         return true;
      }

      public override bool IsAutoHideMode()
      {
         return false;
      }

      private void UpdateNumberText()
      {
         UpdateTree();
      }

      public override bool SendRcKey(cProgManager.EKeys Key)
      {
         ChannelNode Node = ChannelListView.SelectedNode;
         // With no digits typed, Delete is handled as Right with bDelete set, which steps to the
         // previous tab instead of the next one.
         bool bDelete = Key == cProgManager.EKeys.Delete && !(NumberTextBox.Text.Length > 0);

         if (bDelete)
            Key = cProgManager.EKeys.Right;

         switch (Key)
         {
            case cProgManager.EKeys.Key1:
            case cProgManager.EKeys.Key2:
            case cProgManager.EKeys.Key3:
            case cProgManager.EKeys.Key4:
            case cProgManager.EKeys.Key5:
            case cProgManager.EKeys.Key6:
            case cProgManager.EKeys.Key7:
            case cProgManager.EKeys.Key8:
            case cProgManager.EKeys.Key9:
            case cProgManager.EKeys.Key0:
               //число или посде последнего числа
               if (!m_bGlobalNumberMode)
                  ChannelListView.ExpandMode = ExpandMode.ExpandLastLevel;
               // Appends the key's integer enum value as text, so the typed number grows one key
               // at a time.
               NumberTextBox.Text += ((int)Key).ToString();
               UpdateNumberText();
               cProgManagerNg.ChannelTreeNodeTag tag;
               // When GetList reports exactly one entry, that node is selected and true is
               // returned, as Enter does after choosing a channel.
               if (m_SourceTree.GetList(out tag) == 1 && tag != null)
               {
                  tag.SelectNodeByNumber();
                  return true;
               }
               break;
            case cProgManager.EKeys.Delete:
               if (NumberTextBox.Text.Length > 0)
               {
                  NumberTextBox.Text = NumberTextBox.Text.Substring(0, NumberTextBox.Text.Length - 1);

                  // Erasing the last digit restores the first-level expansion set in the
                  // constructor.
                  if (!m_bGlobalNumberMode && NumberTextBox.Text.Length == 0)
                     ChannelListView.ExpandMode = ExpandMode.ExpandFirstLevel;

                  UpdateNumberText();
               }
               break;
            case cProgManager.EKeys.Right:
               if (!m_bGlobalNumberMode)
               {
                  TabControl Tabs = manager.GetOSDManager().GetChannelListForm();
                  if (Tabs != null && Tabs.TabPages.Count > 1)
                  {
                     int Curr = Tabs.SelectedIndex;

                     // The index wraps both ways: with 3 tabs, stepping back from 0 gives -1,
                     // which becomes 2, and stepping forward from 2 gives 3, which becomes 0.
                     Curr += bDelete ? -1 : 1;

                     if (Curr < 0)
                        Curr = Tabs.TabPages.Count - 1;
                     if (Curr >= Tabs.TabPages.Count)
                        Curr = 0;

                     Tabs.SelectedIndex = Curr;

                     UpdateTree();
                  }
               }
               break;
            case cProgManager.EKeys.Enter:
               {
                  // Without a selection, Enter still returns true without acting.
                  if (Node == null)
                     return true;
                  cProgManagerNg.ChannelTreeNodeTag Tag = (cProgManagerNg.ChannelTreeNodeTag)Node.Tag;
                  switch (Tag.Type)
                  {
                     case cProgManagerNg.ChannelTreeNodeTag.EType.Folder:
                        if (Node.IsExpanded)
                           Node.Collapse();
                        else
                           Node.Expand();
                        // Toggling a folder returns false, unlike the channel and file cases that
                        // return true.
                        return false;
                     case cProgManagerNg.ChannelTreeNodeTag.EType.Channel:
                        //switch current channel
                        manager.GetOSDManager().OnChannelChangeByID(Tag.GetChannelId().m_nChannelID, cProgManager.EListMode.Current);
                        break;
                     case cProgManagerNg.ChannelTreeNodeTag.EType.FileOrURL:
                        //play url
                        manager.GetOSDManager().OnPlaybackFileName(Tag.GetPath());
                        break;
                  }
                  return true; //hide form
               }
            case cProgManager.EKeys.Up:
               //go up on current list
               ChannelListView.GotoUp();
               break;
            case cProgManager.EKeys.Down:
               //go down on current list
               ChannelListView.GotoDown();
               break;
         }
         // Keys not ending in an early return, including digits with no single match, are passed
         // on to the base window.
         return base.SendRcKey(Key);
      }

      private void OSDChannelListForm_FormClosed(object sender, FormClosedEventArgs e)
      {
         // The list view's nodes are cleared and disposed when the form closes.
         ChannelListView.ClearAndDisposeNodes();
      }

      #endregion

      #region Код, созданный конструктором форм

      /// <summary>
      /// Owns the ImageList created in InitializeComponent; Dispose releases it through this
      /// container.
      /// </summary>
      private System.ComponentModel.IContainer components = null;
      private DaldeRix.Skins.OSDChannelListView ChannelListView;
      private System.Windows.Forms.ImageList ChannelTreeImageList;
      private DaldeRix.Skins.SkinLabel skinLabel1;
      private DaldeRix.Skins.SkinLabel ChannelListNameLabel;
      private DaldeRix.Skins.SkinLabel NumberTextBox;
      private DaldeRix.Skins.SkinLabel skinLabel2;

      protected override void Dispose(bool disposing)
      {
         if (disposing && (components != null))
         {
            components.Dispose();
         }
         base.Dispose(disposing);
      }

      /// <summary>
      /// Besides layout, this hooks UpdateNode to GetChannelInformation with an UpdateInterval of
      /// 5000 and hooks RetriveVirtualChannelNode, so both handlers are live once this runs.
      /// </summary>
      private void InitializeComponent()
      {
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
         this.ChannelListView.ChannelCompactStyle.Height = 20;
         this.ChannelListView.ChannelCompactStyle.Unselected.Caption.Bounds = new System.Drawing.Rectangle(21, 0, 300, 25);
         this.ChannelListView.ChannelCompactStyle.Unselected.Caption.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
         this.ChannelListView.ChannelCompactStyle.Unselected.Description.ForeColor = System.Drawing.Color.DimGray;
         this.ChannelListView.ChannelCompactStyle.Unselected.Logo.Bounds = new System.Drawing.Rectangle(320, 2, 40, 21);
         this.ChannelListView.ChannelCompactStyle.Unselected.Number.DigitsCount = 0;
         this.ChannelListView.ChannelCompactStyle.Unselected.Number.Visible = false;
         this.ChannelListView.ChannelCompactStyle.Unselected.Type.Bounds = new System.Drawing.Rectangle(1, 0, 18, 18);
         this.ChannelListView.ChannelLargeStyle.Height = 30;
         this.ChannelListView.ChannelLargeStyle.Unselected.Caption.Bounds = new System.Drawing.Rectangle(60, 1, 150, 13);
         this.ChannelListView.ChannelLargeStyle.Unselected.Caption.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
         this.ChannelListView.ChannelLargeStyle.Unselected.Description.Bounds = new System.Drawing.Rectangle(60, 17, 265, 12);
         this.ChannelListView.ChannelLargeStyle.Unselected.Description.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(50)))), ((int)(((byte)(50)))), ((int)(((byte)(50)))));
         this.ChannelListView.ChannelLargeStyle.Unselected.Description.ShadowColor = System.Drawing.Color.DimGray;
         this.ChannelListView.ChannelLargeStyle.Unselected.EpgState.Bounds = new System.Drawing.Rectangle(0, 21, 55, 5);
         this.ChannelListView.ChannelLargeStyle.Unselected.Logo.Bounds = new System.Drawing.Rectangle(330, 1, 40, 28);
         this.ChannelListView.ChannelLargeStyle.Unselected.Number.Bounds = new System.Drawing.Rectangle(1, 1, 35, 15);
         this.ChannelListView.ChannelLargeStyle.Unselected.Number.DigitsCount = 0;
         this.ChannelListView.ChannelLargeStyle.Unselected.Number.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
         this.ChannelListView.ChannelLargeStyle.Unselected.Type.Bounds = new System.Drawing.Rectangle(36, 1, 18, 18);
         this.ChannelListView.FolderStyle.CollapsedImage = ((System.Drawing.Image)(resources.GetObject("ChannelListView.FolderStyle.CollapsedImage")));
         this.ChannelListView.FolderStyle.ExpendedImage = ((System.Drawing.Image)(resources.GetObject("ChannelListView.FolderStyle.ExpendedImage")));
         this.ChannelListView.FolderStyle.Height = 20;
         this.ChannelListView.FolderStyle.Unselected.BackColor = System.Drawing.Color.LightSkyBlue;
         this.ChannelListView.FolderStyle.Unselected.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
         this.ChannelListView.ImageList = this.ChannelTreeImageList;
         this.ChannelListView.Location = new System.Drawing.Point(5, 28);
         this.ChannelListView.Name = "ChannelListView";
         this.ChannelListView.ScrollBarStyleSettings.HorizontalPadding = new System.Windows.Forms.Padding(0);
         this.ChannelListView.ScrollBarStyleSettings.HScrollBarVisibility = DaldeRix.Skins.ScrollBarVisibility.Hidden;
         this.ChannelListView.ScrollBarStyleSettings.VerticalPadding = new System.Windows.Forms.Padding(0);
         this.ChannelListView.Size = new System.Drawing.Size(389, 444);
         this.ChannelListView.TabIndex = 0;
         this.ChannelListView.Text = "ChannelListView";
         this.ChannelListView.UpdateInterval = 5000;
         this.ChannelListView.UpdateNode += new DaldeRix.Skins.UpdateChannelInfoEventHandler(this.GetChannelInformation);
         this.ChannelListView.RetriveVirtualChannelNode += new DaldeRix.Skins.RetrieveVirtualChannelNodeEventHandler(this.ChannelListView_RetriveVirtualChannelNode);
         // 
         // ChannelTreeImageList
         // 
         this.ChannelTreeImageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ChannelTreeImageList.ImageStream")));
         this.ChannelTreeImageList.TransparentColor = System.Drawing.Color.Transparent;
         this.ChannelTreeImageList.Images.SetKeyName(0, "Image0");
         this.ChannelTreeImageList.Images.SetKeyName(1, "Image1");
         this.ChannelTreeImageList.Images.SetKeyName(2, "Image2");
         this.ChannelTreeImageList.Images.SetKeyName(3, "Image3");
         this.ChannelTreeImageList.Images.SetKeyName(4, "Image4");
         this.ChannelTreeImageList.Images.SetKeyName(5, "Image5");
         this.ChannelTreeImageList.Images.SetKeyName(6, "Image6");
         // 
         // skinLabel1
         // 
         this.skinLabel1.BackColor = System.Drawing.Color.DeepSkyBlue;
         this.skinLabel1.Dock = System.Windows.Forms.DockStyle.Top;
         this.skinLabel1.Font = new System.Drawing.Font("Microsoft Sans Serif", 10.25F, System.Drawing.FontStyle.Bold);
         this.skinLabel1.ImeMode = System.Windows.Forms.ImeMode.NoControl;
         this.skinLabel1.Location = new System.Drawing.Point(0, 0);
         this.skinLabel1.Name = "skinLabel1";
         this.skinLabel1.Size = new System.Drawing.Size(400, 23);
         this.skinLabel1.TabIndex = 7;
         this.skinLabel1.Text = "skinLabel1";
         this.skinLabel1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
         // 
         // ChannelListNameLabel
         // 
         this.ChannelListNameLabel.BackColor = System.Drawing.Color.LightBlue;
         this.ChannelListNameLabel.Dock = System.Windows.Forms.DockStyle.Bottom;
         this.ChannelListNameLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 10.25F, System.Drawing.FontStyle.Bold);
         this.ChannelListNameLabel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
         this.ChannelListNameLabel.Location = new System.Drawing.Point(0, 477);
         this.ChannelListNameLabel.Name = "ChannelListNameLabel";
         this.ChannelListNameLabel.Size = new System.Drawing.Size(400, 23);
         this.ChannelListNameLabel.TabIndex = 8;
         this.ChannelListNameLabel.Text = "ChannelListNameLabel";
         this.ChannelListNameLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
         // 
         // NumberTextBox
         // 
         this.NumberTextBox.BackColor = System.Drawing.Color.White;
         this.NumberTextBox.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
         this.NumberTextBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
         this.NumberTextBox.ImeMode = System.Windows.Forms.ImeMode.NoControl;
         this.NumberTextBox.Location = new System.Drawing.Point(323, 2);
         this.NumberTextBox.Name = "NumberTextBox";
         this.NumberTextBox.Size = new System.Drawing.Size(70, 19);
         this.NumberTextBox.TabIndex = 10;
         this.NumberTextBox.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
         // 
         // skinLabel2
         // 
         this.skinLabel2.AutoSize = true;
         this.skinLabel2.BackColor = System.Drawing.Color.DeepSkyBlue;
         this.skinLabel2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
         this.skinLabel2.ImeMode = System.Windows.Forms.ImeMode.NoControl;
         this.skinLabel2.Location = new System.Drawing.Point(306, 6);
         this.skinLabel2.Name = "skinLabel2";
         this.skinLabel2.Size = new System.Drawing.Size(15, 13);
         this.skinLabel2.TabIndex = 9;
         this.skinLabel2.Text = "skinLabel2";
         // 
         // OSDNewChannelListForm
         // 
         this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
         this.ClientSize = new System.Drawing.Size(400, 500);
         this.Controls.Add(this.NumberTextBox);
         this.Controls.Add(this.skinLabel2);
         this.Controls.Add(this.ChannelListNameLabel);
         this.Controls.Add(this.skinLabel1);
         this.Controls.Add(this.ChannelListView);
         this.Left = 160;
         this.Name = "OSDNewChannelListForm";
         this.Text = "OSDNewChannelListForm";
         this.Top = 38;
         this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.OSDChannelListForm_FormClosed);
         this.Load += new System.EventHandler(this.OSDChannelListForm_Load);
         this.ResumeLayout(false);
         this.PerformLayout();
      }

      #endregion
   }
}
