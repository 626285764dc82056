/*
 * Shows a compact OSD menu whose SmallMenuView borrows the menu view of a full
 * OSDNewMainDialogForm created on Load, then opens the submenu chosen by the save name of
 * m_FromAction. Remote keys are passed to that inner dialog, UpdateImformation re-raises the
 * opening of the chosen node, and closing the form disposes the inner dialog. In editor mode no
 * inner dialog is made and the static MenuViewForEditor is shown instead.
 */
namespace ElmeVex 
{
    public partial class OSDNewSmallMainDialogForm : OsdFormBase
    {
        #region Component Designer generated code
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
                  
        private void InitializeComponent()
        {
            this.smallMenuView1 = new DaldeRix.Skins.SmallMenuView();
            this.SuspendLayout();
            this.smallMenuView1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.smallMenuView1.Location = new System.Drawing.Point(0, 0);
            this.smallMenuView1.MenuView = null;
            this.smallMenuView1.ModeForEditor = DaldeRix.Skins.Menu.MenuViewMode.LargeImages;
            this.smallMenuView1.Name = "smallMenuView1";
            this.smallMenuView1.Size = new System.Drawing.Size(254, 319);
            this.smallMenuView1.TabIndex = 0;
            this.smallMenuView1.Text = "smallMenuView1";
            // 
            // OSDNewSmallMainDialogForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(254, 319);
            this.Controls.Add(this.smallMenuView1);
            this.Name = "OSDNewSmallMainDialogForm";
            this.Text = "OSDNewSmallMainDialogForm";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.OSDNewSmallMainDialogForm_FormClosed);
            this.Load += new System.EventHandler(this.OSDNewSmallMainDialogForm_Load);
            this.ResumeLayout(false);
            this.Top = 180;
            this.Left = 400;
        }
        #endregion

        #region Constructors/Destructors
        public OSDNewSmallMainDialogForm()
        {
            components = null;

            m_OsdNewMainDialog = null;
            m_RootNode = null;

            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            // Editor mode gets its view here because Load returns early and never assigns one.
            if (m_bInEditorMode)
            {
                smallMenuView1.MenuView = OSDNewMainDialogForm.MenuViewForEditor;
            }
        }
        #endregion

        #region Public methods
        public override bool IsDialogWnd()
        {
            return true;
        }

        public override bool SendRcKey(ProgDvb.EKeys key)
        {
            // Keys are handled by the inner dialog that Load creates.
            return m_OsdNewMainDialog.SendRcKey(key);
        }

        #endregion

        #region Event Handlers

        private void OSDNewSmallMainDialogForm_FormClosed(object sender, System.Windows.Forms.FormClosedEventArgs e)
        {
            if (m_OsdNewMainDialog != null)
            {
                m_OsdNewMainDialog.Dispose();
                // Clearing the field makes UpdateImformation skip the node refresh after close.
                m_OsdNewMainDialog = null;
            }
        }

        public override void UpdateImformation()
        {
            if (m_OsdNewMainDialog != null)
            {
                if (m_RootNode != null)
                {
                    m_RootNode.RaiseOpening(null);
                }
            }

            base.UpdateImformation();
        }

        
        private void OSDNewSmallMainDialogForm_Load(object sender, System.EventArgs e)
        {
            if (m_bInEditorMode)
                return;
            
            m_OsdNewMainDialog = new OSDNewMainDialogForm();

            smallMenuView1.MenuView = m_OsdNewMainDialog.MenuView;

            // The save name is lower-cased, so "RCH_Subt" matches "rch_subt" and picks the
            // subtitles node; if no name matches, m_RootNode stays null and no node is opened.
            if (m_FromAction != null && m_FromAction.GetSaveName().ToLower() == "rch_videoarcord")
                m_RootNode = m_OsdNewMainDialog.VideoRatioMenuNode;
           
            if (m_FromAction != null && m_FromAction.GetSaveName().ToLower() == "rch_subt")
                m_RootNode = m_OsdNewMainDialog.MainSubtitlesMenuNode;

            if (m_FromAction != null && m_FromAction.GetSaveName().ToLower() == "rch_audio")
                m_RootNode = m_OsdNewMainDialog.MainAudioMenuNode;
            


            if (m_RootNode != null)
            {
                smallMenuView1.OpenNode(m_RootNode);
            }

        }
        #endregion 
    }
}
