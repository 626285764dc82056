/*
 * Shows a compact popup that borrows one submenu from a full OSDNewMainDialogForm. Load creates
 * that dialog, reuses its menu view and picks a root node from the triggering action's save name.
 * It then fits its height to the node's items. Remote keys and disposal pass through to the inner
 * dialog. In editor mode, Load does nothing and the constructor attaches the shared editor menu
 * view instead.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using ElmeVex.Win;
using DaldeRix.Skins;
using DaldeRix.Skins.Menu;


namespace ElmeVex
{
	public partial class OSDNewSmallMainDialogForm : SkinForm2
	{
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.smallMenuView1 = new DaldeRix.Skins.SmallMenuView();
            this.CaptionLabel1 = new DaldeRix.Skins.SkinLabel();
            this.SuspendLayout();
            // 
            // smallMenuView1
            // 
            this.smallMenuView1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.smallMenuView1.Location = new System.Drawing.Point(0, 23);
            this.smallMenuView1.MenuView = null;
            this.smallMenuView1.ModeForEditor = DaldeRix.Skins.Menu.MenuViewMode.SelectItem;
            this.smallMenuView1.Name = "smallMenuView1";
            this.smallMenuView1.Size = new System.Drawing.Size(254, 296);
            this.smallMenuView1.TabIndex = 0;
            this.smallMenuView1.Text = "smallMenuView1";
            // 
            // CaptionLabel1
            // 
            this.CaptionLabel1.BackColor = System.Drawing.Color.DeepSkyBlue;
            this.CaptionLabel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.CaptionLabel1.Font = new System.Drawing.Font("MS PGothic", 10.25F, System.Drawing.FontStyle.Bold);
            this.CaptionLabel1.ForeColor = System.Drawing.Color.Black;
            this.CaptionLabel1.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.CaptionLabel1.Location = new System.Drawing.Point(0, 0);
            this.CaptionLabel1.Name = "CaptionLabel1";
            this.CaptionLabel1.Size = new System.Drawing.Size(254, 23);
            this.CaptionLabel1.TabIndex = 6;
            this.CaptionLabel1.Text = "CaptionLabel1";
            this.CaptionLabel1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // OSDNewSmallMainDialogForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(254, 319);
            this.Controls.Add(this.smallMenuView1);
            this.Controls.Add(this.CaptionLabel1);
            this.Left = 25;
            this.Name = "OSDNewSmallMainDialogForm";
            this.Text = "OSDNewSmallMainDialogForm";
            this.Top = 25;
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.OSDNewSmallMainDialogForm_FormClosed);
            this.Load += new System.EventHandler(this.OSDNewSmallMainDialogForm_Load);
            this.ResumeLayout(false);

        }


		public OSDNewSmallMainDialogForm()
		{
			InitializeComponent();

            // The Load handler returns early in editor mode, so this is the only place the menu
            // view gets attached then.
            if (m_bInEditorMode == true)
            {
                smallMenuView1.MenuView = OSDNewMainDialogForm.MenuViewForEditor;
            }
		}

        public override bool IsDialogWnd()
        {
            return true;
        }

        public override bool SendRcKey(EKeys key)
        {
            // Keys go to the inner dialog, whose menu view this form displays, so navigation acts
            // on the same nodes.
            return m_OsdNewMainDialog.SendRcKey(key);
        }

        private void OSDNewSmallMainDialogForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            if (m_OsdNewMainDialog != null)
            {
                // The reference is cleared after disposal so UpdateImformation's null check stops
                // re-raising the node's opening.
                m_OsdNewMainDialog.Dispose();
                m_OsdNewMainDialog = null;
            }
        }

        public override void UpdateImformation()
        {
            if ((m_OsdNewMainDialog != null) && (m_RootNode != null))
            {
                // Re-raises the chosen node's opening notification, as when it was first opened,
                // before the base update runs.
                m_RootNode.RaiseOpening(null);
            }

            base.UpdateImformation();
        }

        protected override bool IsSkinThisWindow()
        {
            return false;
        }



        private void OSDNewSmallMainDialogForm_Load(object sender, EventArgs e)
        {
            if (m_bInEditorMode == true)
            {
                return;
            }


            m_OsdNewMainDialog = new OSDNewMainDialogForm();


            // With a skin loaded, each form is skinned by the entry under its own Name; both
            // branches attach the same menu view.
            if (manager.m_CurrentSkin2 != null)
            {
                m_OsdNewMainDialog.SetSkinObject(manager.m_CurrentSkin2[m_OsdNewMainDialog.Name]);

                this.SetSkinObject(manager.m_CurrentSkin2[this.Name]);

                smallMenuView1.MenuView = m_OsdNewMainDialog.MenuView;
            }
            else
            {
                smallMenuView1.MenuView = m_OsdNewMainDialog.MenuView;
            }


            // Save names are compared in lower case, so "MainAudio" also matches. If no name
            // matches, m_RootNode keeps its earlier value, and when that is null nothing below
            // runs.
            if ((m_FromAction != null) && (m_FromAction.GetSaveName().ToLower() == "videoratio"))
            {
                m_RootNode = m_OsdNewMainDialog.VideoRatioMenuNode;
            }

            if ((m_FromAction != null) && ((m_FromAction.GetSaveName().ToLower() == "mainsubtitles")
                                         || (m_FromAction.GetSaveName().ToLower() == "maintelextsubtitles")
                                           ))
            {
                m_RootNode = m_OsdNewMainDialog.MainSubtitlesMenuNode;
            }

            if ((m_FromAction != null) && (m_FromAction.GetSaveName().ToLower() == "mainaudio"))
            {
                m_RootNode = m_OsdNewMainDialog.MainAudioMenuNode;
            }

            if ((m_FromAction != null) && (m_FromAction.GetSaveName().ToLower() == "videoletterbox"))
            {
                m_RootNode = m_OsdNewMainDialog.VideoLetterBoxMenuNode1;
            }

                    
            if (m_RootNode != null)
            {
                
                CaptionLabel1.Text = m_RootNode.Text;
                
                smallMenuView1.OpenNode(m_RootNode);

                // Height is the caption plus 2, plus each child's row height. Example: a 23
                // caption, three items of 20 and one separator of 5 give 25 + 60 + 5 = 90.
                int h = CaptionLabel1.Height + 2;

                for (int i = 0; i < m_RootNode.Nodes.Count; i++)
                {
                    if (m_RootNode.Nodes[i].Type == MenuNodeType.Separator)
                    {
                        h += smallMenuView1.MenuView.Style.MainMenu.Normal.SeparatorHeight;
                    }
                    else
                    {
                        h += smallMenuView1.MenuView.Style.MainMenu.Normal.Height;
                    }
                }

                this.Height = h;

                // Runs after the height is set.
                __LoadPosition();


            }
        }


	}
}
