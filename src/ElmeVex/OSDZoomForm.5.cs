/*
 * Panel on OSDForm that shows the video scale of ProgDvbClass.MainForm's current graph as a
 * percentage, plus a helper that creates it on request. RED/VOLDOWN and GREEN/VOLUP read the
 * scale, pass it back through OnSetVideoScale changed by one, and then call UpdateImformation.
 * That call asks the graph again, so the bar shows what the graph now reports. The helper gives
 * the panel's name and puts a new instance into m_Form.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using DaldeRix.Skins;
using ProgDvbNet.Win;
using EngineApiWrapper;

namespace ElmeVex
{
    /// <summary>
    /// OSDForm : 显示OSD窗口
    /// </summary>
    public partial class OSDZoomForm : OSDForm
    {
        #region methods
        /// <summary>
        /// Always reports this panel as a dialog window.
        /// </summary>
        public override bool IsDialogWnd()
        {
            return true;
        }
        #endregion
        #region InitializeComponent
        /// <summary>
        /// 构造函数
        /// </summary>
        
        public OSDZoomForm()
            : base()
        {
            // Must run before Load or any key handler, since both write to ZoomProgressBar.
            InitializeComponent();   
        }

        /// <summary>
        /// The container is disposed only when disposing is true and it exists; the base class
        /// handles the rest.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the bar with a range of 20 to 400, FSHorizontal style and a start value of 0,
        /// places the panel at Left 270, Top 250, and wires Load to OSDForm_Load.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OSDZoomForm));
            DaldeRix.Skins.SkinRegionCollection skinRegionCollection1 = new DaldeRix.Skins.SkinRegionCollection(182, 22);
            this.ZoomProgressBar = new DaldeRix.Skins.SkinProgressBar();
            this.skinLabel2 = new DaldeRix.Skins.SkinLabel();
            this.SuspendLayout();
            // 
            // ZoomProgressBar
            // 
            resources.ApplyResources(this.ZoomProgressBar, "ZoomProgressBar");
            this.ZoomProgressBar.ImageTransparentColor = System.Drawing.Color.Empty;
            this.ZoomProgressBar.Maximum = 400D;
            this.ZoomProgressBar.Minimum = 20D;
            this.ZoomProgressBar.Name = "ZoomProgressBar";
            this.ZoomProgressBar.ShowText = true;
            this.ZoomProgressBar.SkinRegions = skinRegionCollection1;
            this.ZoomProgressBar.StyleMode = DaldeRix.Skins.SkinProgressBarStyleMode.FSHorizontal;
            this.ZoomProgressBar.TabStop = false;
            this.ZoomProgressBar.Value = 0D;
            // 
            // skinLabel2
            // 
            this.skinLabel2.BackColor = System.Drawing.Color.DeepSkyBlue;
            resources.ApplyResources(this.skinLabel2, "skinLabel2");
            this.skinLabel2.Name = "skinLabel2";
            // 
            // OSDZoomForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.skinLabel2);
            this.Controls.Add(this.ZoomProgressBar);
            this.Left = 270;
            this.Name = "OSDZoomForm";
            this.Top = 250;
            this.Load += new System.EventHandler(this.OSDForm_Load);
            this.ResumeLayout(false);
        }

        #endregion

        #region IOSDForm Members

        public override void UpdateImformation()
        {
            // With no current graph, the panel shows 100%.
            int iScale = (ProgDvbClass.MainForm.OnGetCurrentGraph()==null ?
                           100 : ProgDvbClass.MainForm.OnGetCurrentGraph().GetVideoScale());
            // The text is set before the value, and both come from the same single read of iScale.
            this.ZoomProgressBar.Text = iScale.ToString()+"%";
            // The bar's range is 20 to 400. A scale of 150 shows as "150%".
            this.ZoomProgressBar.Value = iScale;
            // The base update runs after the bar is filled.
            base.UpdateImformation();
        }
        #endregion

        #region event
        
        private void OSDForm_Load(object sender, EventArgs e)
        {
            // Fills the bar with the graph's scale before the panel is first shown.
            this.UpdateImformation();
        }
        #endregion

        #region IKeyOperation Members

        /// <summary>
        /// SendRcKey : 根据按钮设置画面拉伸比例
        /// </summary>
        /// <param name="key"></param>
        public override bool SendRcKey(ElmeVex.Win.WinForm.EKeys key)
        {
            // Declared once and reused by both scale branches.
            int iScale;

            switch (key)
            {
                // Only OK returns true. Every other key returns false, including the scale keys
                // this method handles.
                case ElmeVex.Win.WinForm.EKeys.OK:
                    return true;
                case ElmeVex.Win.WinForm.EKeys.RED:
                // Each press changes the scale by exactly 1, so 100 becomes 99 here, or 101 under
                // GREEN/VOLUP. The panel is then refreshed from the graph.
                case ElmeVex.Win.WinForm.EKeys.VOLDOWN:
                    {
                        // With no current graph the scale is left alone and false is returned.
                        if (ProgDvbClass.MainForm.OnGetCurrentGraph() == null)
                            break;
                        iScale = ProgDvbClass.MainForm.OnGetCurrentGraph().GetVideoScale();
                        // The prefix decrement changes iScale before the call, so OnSetVideoScale
                        // receives the lowered value.
                        ProgDvbClass.MainForm.OnSetVideoScale(ProgDvbClass.MainForm.OnGetCurrentGraph(), --iScale);
                        this.UpdateImformation();
                    }
                    break;

                case ElmeVex.Win.WinForm.EKeys.GREEN:
                case ElmeVex.Win.WinForm.EKeys.VOLUP:
                    {
                        if (ProgDvbClass.MainForm.OnGetCurrentGraph() == null)
                            break;
                        iScale = ProgDvbClass.MainForm.OnGetCurrentGraph().GetVideoScale();
                        // The prefix increment works the same way, so the raised value is what
                        // gets sent.
                        ProgDvbClass.MainForm.OnSetVideoScale(ProgDvbClass.MainForm.OnGetCurrentGraph(), ++iScale);
                        this.UpdateImformation();
                    }
                    break;
            }

            // Reached by every key except OK.
            return false;
        }

        #endregion
    }

    /// <summary>
    /// Helper that builds a new zoom panel on each CreateForm call.
    /// </summary>
    class OSDWindowHelper_OSDZoomForm : OSDWindowHerlper
    {
        #region IOSDWindowHelper Members

        public override string GetName()
        {
            // This string matches the Name that InitializeComponent gives the form.
            return "OSDZoomForm";  //如果不该则添加方式时需修改
        }

        public override bool CreateForm()
        {
            // Any earlier form in m_Form is replaced here, not disposed; the method returns true
            // unconditionally.
            m_Form = new OSDZoomForm();
            return true;
        }
        #endregion
    }

}
