/*
 * Zoom on-screen window that shows the current video-window zoom as a percentage in a progress bar
 * and changes it by one step for each arrow key. The helper class registers it under "OSDZoom" and
 * creates either this form or an OSD2 zoom window, depending on a setting.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DaldeRix.Skins;
using CPC.Actions;
using CPC.Engines;
using ElmeVex.OSD2;
namespace ElmeVex
{
    public class OSDZoomForm : BaseOsdForm
    {
        public override bool IsDialogWnd() { return true; }

        /// <summary>
        /// Its designer range is 20 to 400, so Value takes the zoom percentage directly.
        /// </summary>
        SkinProgressBar ZoomProgressBar;
        SkinLabel skinLabel2;

        private System.ComponentModel.IContainer components = null;
        public OSDZoomForm()
        {
            InitializeComponent();
            // Replaces the designer text " Zoom" with the localized string.
            skinLabel2.Text = CPC.Loc.g.GetString("Zoom");
        }



        /// <summary>
        /// Reads the zoom from the current graph each time; for example, 150 shows "150%" and sets
        /// Value to 150, and the base call restarts the auto-hide timer.
        /// </summary>
        public override void UpdateInformation()
        {
            int zoom = UIApi._m.ActionList_GetCurrentGraph().VideoWindow_GetZoom();
            ZoomProgressBar.Text = zoom.ToString() + "%";
            ZoomProgressBar.Value = zoom;
            base.UpdateInformation();
        }



        /// <summary>
        /// Runs after the base Load handler, which was subscribed first in the base constructor, so
        /// the overlay exists before the values are filled in.
        /// </summary>
        private void OSDZoomForm_Load(object sender, EventArgs e) { UpdateInformation(); }

        public override bool SendRcKey(BaseAction.EOsdKeys key)
        {
            // Only Escape returns true; arrow keys return false even after they change the zoom,
            // and keys not listed also return false.
            switch (key)
            {
                case BaseAction.EOsdKeys.Escape:
                    return true;
                case BaseAction.EOsdKeys.Left:
                case BaseAction.EOsdKeys.Down:
                {
                    // Each press moves the zoom by one, for example from 100 to 99, and then
                    // refreshes the display.
                    int zoom = UIApi._m.ActionList_GetCurrentGraph().VideoWindow_GetZoom();
                    ActionsHelperFunctions.SetVideoWindowZoom(UIApi._m.ActionList_GetCurrentGraph(), zoom - 1);
                    UpdateInformation();
                    break;
                }
                case BaseAction.EOsdKeys.Up:
                case BaseAction.EOsdKeys.Right:
                {
                    int zoom = UIApi._m.ActionList_GetCurrentGraph().VideoWindow_GetZoom();
                    ActionsHelperFunctions.SetVideoWindowZoom(UIApi._m.ActionList_GetCurrentGraph(), zoom + 1);
                    UpdateInformation();
                    break;
                }
            }
            return false;
        }

        
        #region Windows Form Designer generated code
        
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing && components != null )
            {
                components.Dispose();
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
            this.ZoomProgressBar = new DaldeRix.Skins.SkinProgressBar();
            this.skinLabel2 = new DaldeRix.Skins.SkinLabel();
            this.SuspendLayout();
            // 
            // ZoomProgressBar
            // 
            this.ZoomProgressBar.AutoScrollMargin = new System.Drawing.Size(0, 0);
            this.ZoomProgressBar.AutoScrollMinSize = new System.Drawing.Size(0, 0);
            this.ZoomProgressBar.ImageTransparentColor = System.Drawing.Color.Empty;
            this.ZoomProgressBar.Location = new System.Drawing.Point(12, 32);
            this.ZoomProgressBar.Maximum = 400;
            this.ZoomProgressBar.Minimum = 20;
            this.ZoomProgressBar.Name = "ZoomProgressBar";
            this.ZoomProgressBar.Padding = new System.Windows.Forms.Padding(3);
            this.ZoomProgressBar.ShowText = true;
            this.ZoomProgressBar.Size = new System.Drawing.Size(182, 22);
            this.ZoomProgressBar.SkinRegions = new DaldeRix.Skins.SkinRegionCollection(182, 22);
            this.ZoomProgressBar.StyleMode = DaldeRix.Skins.SkinProgressBarStyleMode.Normal;
            this.ZoomProgressBar.TabIndex = 3;
            this.ZoomProgressBar.TabStop = false;
            this.ZoomProgressBar.Value = 0;
            // 
            // skinLabel2
            // 
            this.skinLabel2.BackColor = System.Drawing.Color.DeepSkyBlue;
            this.skinLabel2.Dock = System.Windows.Forms.DockStyle.Top;
            this.skinLabel2.Font = new System.Drawing.Font("Microsoft Sans Serif", 10.25F, System.Drawing.FontStyle.Bold);
            this.skinLabel2.ImageOpacity = 0;
            this.skinLabel2.ImageStretch = DaldeRix.Skins.ImageStretchType.Center;
            this.skinLabel2.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.skinLabel2.Location = new System.Drawing.Point(0, 0);
            this.skinLabel2.Name = "skinLabel2";
            this.skinLabel2.Size = new System.Drawing.Size(208, 23);
            this.skinLabel2.TabIndex = 9;
            this.skinLabel2.Text = " Zoom";
            this.skinLabel2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // OSDZoomForm
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(208, 62);
            this.Controls.Add(this.skinLabel2);
            this.Controls.Add(this.ZoomProgressBar);
            this.Left = 25;
            this.Name = "OSDZoomForm";
            this.Text = "OSDZoomForm";
            this.Top = 400;
            this.Load += new System.EventHandler(this.OSDZoomForm_Load);
            this.ResumeLayout(false);
        }
        #endregion
        #endregion
    }


    #region OSDWindows

    class OSDWindowHelper_OSDZoomForm : OSDWindowHelper
    {
        public override string GetName() { return "OSDZoom"; }

        public override bool CreateForm()
        {
            // When the OSD2 setting is on, an OSD2 zoom window is wrapped in a BaseOsdForm-derived
            // host; otherwise this form is used.
            this.m_Form = CPC.Engines.Settings.AVSettings.bProgDvbOsd2Mode ? (BaseOsdForm)new ElmeVex.OSD2.OldRenderingOSDForm(new OSD2.OSD2ZoomWindow()) : new OSDZoomForm();
            return true;
        }

        /// <summary>
        /// Exactly the five keys that SendRcKey handles.
        /// </summary>
        public override bool IsNeedThisKey(BaseAction.EOsdKeys key)
        {
            switch (key)
            {
                case BaseAction.EOsdKeys.Escape:
                case BaseAction.EOsdKeys.Left:
                case BaseAction.EOsdKeys.Down:
                case BaseAction.EOsdKeys.Up:
                case BaseAction.EOsdKeys.Right:
                    return true;
            }
            return false;
        }

        public override bool CreateOsd2Form()
        {
            // The OSD2 path creates the window on its own, without a form wrapper.
            _OSD2Window = new ElmeVex.OSD2.OSD2ZoomWindow();
            return true;
        }
    }
    #endregion
}
