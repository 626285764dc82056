/*
 * Shows one submenu of the full main menu as a compact window, picked by the action that opened
 * it. Load builds a hidden OSDNewMainDialogForm, uses its MenuView and takes one of its nodes
 * based on the action's command string. It then sizes this window to fit that node's items. Key
 * presses go to the hidden dialog, and UpdateInformation raises the node's opening before the base
 * update, until FormClosed disposes the dialog.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace ElmeVex
{
    /// <summary>
    /// Маленькое меню, показывающее одно из подменю главного меню
    /// </summary>
    public class OSDNewSmallMainDialogForm : BaseOsdForm
    {
        private DaldeRix.Skins.SmallMenuView smallMenuView1;
        /// <summary>
        /// Created in Load outside editor mode and disposed in FormClosed; null before Load and in
        /// editor mode.
        /// </summary>
        OSDNewMainDialogForm m_OsdNewMainDialog = null;
        /// <summary>
        /// Submenu node picked in Load; stays null when the command string matches none of the
        /// handled commands.
        /// </summary>
        DaldeRix.Skins.Menu.MenuNode m_RootNode = null;
        private DaldeRix.Skins.SkinLabel CaptionLabel1;
        private System.ComponentModel.IContainer components = null;

        public OSDNewSmallMainDialogForm()
        {
            InitializeComponent();
            // пока что false, потом в load - true
            m_bReadyForRendering = false;
            // если мы в режиме редактирования, то используем меню для редактора
            if (ElmeVex.BaseOsdForm.m_bInEditorMode)
            {
                // Outside editor mode the view stays null here and gets its MenuView in Load.
                smallMenuView1.MenuView = OSDNewMainDialogForm.MenuViewForEditor;
            }
            else
            {
            }
        }

        public override bool IsDialogWnd()
        {
            return true;
        }

        public override bool SendRcKey(CPC.Actions.BaseAction.EOsdKeys key)
        {
            // Navigation runs through the hidden full dialog's logic, so this needs Load to have
            // created it.
            return m_OsdNewMainDialog.SendRcKey(key);
        }

        private void OSDNewSmallMainDialogForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            if (m_OsdNewMainDialog != null)
            {
                m_OsdNewMainDialog.Dispose();
                m_OsdNewMainDialog = null;
            }
        }

        public override void UpdateInformation()
        {
            // Сначала нужно вызвать это, чтобы обновить пункты меню
            if (m_OsdNewMainDialog != null)
            {
                if (m_RootNode != null)
                {
                    // Runs only when Load found a node, so with no match nothing is refreshed
                    // before the base update.
                    m_RootNode.RaiseOpening();
                }
            }

            base.UpdateInformation();
        }

        protected override bool IsSkinThisWindow() { return false; }

        private void OSDNewSmallMainDialogForm_Load(object sender, EventArgs e)
        {
            // Returning here leaves m_bReadyForRendering false in editor mode.
            if (BaseOsdForm.m_bInEditorMode)
                return;

            m_OsdNewMainDialog = new OSDNewMainDialogForm();

            if (COSDManager.manager.m_CurrentSkin2 != null)
            {
                // Both forms are skinned by looking up their Name in the current skin; both
                // branches then share the hidden dialog's MenuView.
                m_OsdNewMainDialog.SetSkinObject(COSDManager.manager.m_CurrentSkin2[m_OsdNewMainDialog.Name]);
                this.SetSkinObject(COSDManager.manager.m_CurrentSkin2[this.Name]);
                smallMenuView1.MenuView = m_OsdNewMainDialog.MenuView;
            }
            else
            {
                smallMenuView1.MenuView = m_OsdNewMainDialog.MenuView;
            }

            // Commands are compared lower-cased, so "Ratio" matches too; the four strings differ,
            // so at most one branch sets the node.
            if (m_FromAction != null && m_FromAction.GetECommandString().ToLower() == "ratio")
            {
                m_RootNode = m_OsdNewMainDialog.VideoRatioMenuNode;
            }

            if (m_FromAction != null &&
                (m_FromAction.GetECommandString().ToLower() == "subtitleonoff" || m_FromAction.GetECommandString().ToLower() == "subtitle"))
            {
                m_RootNode = m_OsdNewMainDialog.MainSubtitlesMenuNode;
            }
            
            if (m_FromAction != null &&
                m_FromAction.GetECommandString().ToLower() == "changeaudio" )
            {
                m_RootNode = m_OsdNewMainDialog.MainAudioMenuNode;
            }

            if (m_FromAction != null &&
                m_FromAction.GetECommandString().ToLower() == "letterbox")
            {
                m_RootNode = m_OsdNewMainDialog.VideoLetterBoxMenuNode1;
            }

            // With no node the caption keeps " Main menu" and the height is left unchanged.
            if (m_RootNode != null)
            {
                CaptionLabel1.Text = m_RootNode.Text;
                smallMenuView1.OpenNode(m_RootNode);

                // calculate the height
                // default height
                int height = this.Height - smallMenuView1.Height + 2;
                for (int i = 0; i < m_RootNode.Nodes.Count; ++i)
                {
                    if (m_RootNode.Nodes[i].Type == DaldeRix.Skins.Menu.MenuNodeType.Separator)
                    {
                        height += smallMenuView1.MenuView.Style.MainMenu.Normal.SeparatorHeight;
                    }
                    else
                    {
                        height += smallMenuView1.MenuView.Style.MainMenu.Normal.Height;
                    }
                }

                this.Height = height;
                RecreateOsdWindow();
            }

            // только теперь окно готово к отрисовке
            m_bReadyForRendering = true;
        }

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
            this.smallMenuView1.ModeForEditor = default(DaldeRix.Skins.Menu.MenuViewMode);
            this.smallMenuView1.Name = "smallMenuView1";
            this.smallMenuView1.Size = new System.Drawing.Size(254, 296);
            this.smallMenuView1.TabIndex = 0;
            this.smallMenuView1.Text = "smallMenuView1";
            // 
            // CaptionLabel1
            // 
            this.CaptionLabel1.BackColor = System.Drawing.Color.DeepSkyBlue;
            this.CaptionLabel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.CaptionLabel1.Font = new System.Drawing.Font("Microsoft Sans Serif", 10.25F, System.Drawing.FontStyle.Bold);
            this.CaptionLabel1.ForeColor = System.Drawing.Color.Black;
            this.CaptionLabel1.ImageOpacity = 0;
            this.CaptionLabel1.ImageStretch = default(DaldeRix.Skins.ImageStretchType);
            this.CaptionLabel1.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.CaptionLabel1.Location = new System.Drawing.Point(0, 0);
            this.CaptionLabel1.Name = "CaptionLabel1";
            this.CaptionLabel1.Size = new System.Drawing.Size(254, 23);
            this.CaptionLabel1.TabIndex = 6;
            this.CaptionLabel1.Text = " Main menu";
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
    }
}
