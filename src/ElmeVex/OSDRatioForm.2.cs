/*
 * Shows four aspect-ratio labels and frames the one that matches the video ratio of the current
 * graph. Remote-control arrow keys step that ratio through a fixed cycle and then redraw the
 * labels. UpdateImformation reads the ratio from CManager._m.OnGetCurrentGraph() every time it
 * runs and keeps no copy, so the frame always follows the graph. It runs from the Load handler and
 * after each arrow key. OSDWindowHelper_OSDRatioForm builds the form and gives it the name under
 * which it is known.
 */
using System;
using System.Windows.Forms;
using DaldeRix.Skins;

using DirectShow;
using DomainDvb;

namespace ElmeVex
{
    public partial class OSDRatioForm : OSDFormBase
    {
        /// <summary>
        /// components is cleared before InitializeComponent so Dispose only disposes a container
        /// created by the designer code.
        /// </summary>
        public OSDRatioForm()
        {
            components = null;

            // InitializeComponent wires OSD_Load to the Load event, so the first frame is drawn by
            // UpdateImformation before the form is first shown.
            InitializeComponent();
        }
        //////////////////////////////////////////////////////////////////////////////////////////////
        private void OSD_Load(object sender, EventArgs e)
        {
            // Without this call the form would first appear with no label framed, because the
            // designer code sets no border styles.
            UpdateImformation();
        }
        //////////////////////////////////////////////////////////////////////////////////////////////
        public override void UpdateImformation()
        {
            // The graph is fetched once here and then reused for this whole refresh.
            CGraph g = CManager._m.OnGetCurrentGraph();
            // With no current graph the ratio falls back to the enum's zero value. Any value not
            // matched by the switch below leaves Ratio_Unknow highlighted.
            EVideoRatio aspect = g == null ? 0 : g.VideoRatio();

            // Every frame is cleared first so that exactly one label is framed after the switch.
            Ratio_Unknow.BorderStyle = BorderStyle.None;
            Ratio_4_3.BorderStyle = BorderStyle.None;
            Ratio_16_9.BorderStyle = BorderStyle.None;
            Ratio_Free.BorderStyle = BorderStyle.None;

            SkinLabel labelToHighlight = Ratio_Unknow;
            switch (aspect)
            {
                case EVideoRatio.Ratio4_3: labelToHighlight = Ratio_4_3; break;
                case EVideoRatio.Ratio16_9: labelToHighlight = Ratio_16_9; break;
                case EVideoRatio.RatioFree: labelToHighlight = Ratio_Free; break;
            }
            // labelToHighlight starts as Ratio_Unknow and the switch can only replace it, so
            // exactly one label gets a frame. For example, Ratio16_9 frames Ratio_16_9 and leaves
            // the other three with no border.
            labelToHighlight.BorderStyle = BorderStyle.FixedSingle;

            // The base call comes after the borders are set, so it sees the final frame state.
            base.UpdateImformation();
        }
        //////////////////////////////////////////////////////////////////////////////////////////////
        public override bool IsDialogWnd()
        {
            return true;
        }
        //////////////////////////////////////////////////////////////////////////////////////////////
        public override bool SendRcKey(RemoteControlKeys.EKeys key)
        {
            // Keys other than Ok and the four arrows match no case. They reach the final return
            // false without changing the ratio or the labels.
            switch (key)
            {
                // Ok is consumed without changing the ratio. Every other key returns false below,
                // even after it changed the ratio.
                case RemoteControlKeys.EKeys.Ok: //Enter
                    {
                        return true;
                    }
                case RemoteControlKeys.EKeys.Up: // UpArrow
                case RemoteControlKeys.EKeys.Left: // LeftArrow
                    {
                        // The array order is the cycle order. Left and Up step backwards through
                        // it.
                        EVideoRatio[] ratios = new EVideoRatio[]{ 
                            EVideoRatio.Unknown, 
                            EVideoRatio.Ratio4_3, 
                            EVideoRatio.Ratio16_9, 
                            EVideoRatio.RatioFree 
                        };

                        // OnGetCurrentGraph is called again for each use instead of being kept in
                        // a local. A null graph gives index -1 before VideoRatio is read.
                        int index = CManager._m.OnGetCurrentGraph() == null ? -1 : Array.IndexOf(ratios, CManager._m.OnGetCurrentGraph().VideoRatio());
                        // A ratio not in the list gives -1. Then nothing is set and the form is
                        // only refreshed.
                        if (index > -1)
                        {
                            // Example: Ratio16_9 sits at index 2 and steps back to 1, so Ratio4_3
                            // is set.
                            index--;
                            // Backward wrap: index 0 (Unknown) becomes -1, then 3 (RatioFree).
                            if (index < 0) index = ratios.Length - 1;
                            // The new ratio is written to the graph and not to the form. The
                            // refresh below reads it back from the graph to move the frame.
                            CManager._m.OnGetCurrentGraph().SetVideoRatio(ratios[index]);
                        }

                        // The refresh runs even when nothing was set, for example with no graph,
                        // so the labels are redrawn from whatever the graph reports now.
                        UpdateImformation();
                        break;
                    }
                case RemoteControlKeys.EKeys.Down: // DownArrow
                case RemoteControlKeys.EKeys.Right: // RightArrow
                    {
                        // This must list the same entries in the same order as the Left/Up array,
                        // or the two directions stop being inverses.
                        EVideoRatio[] ratios = new EVideoRatio[] { 
                            EVideoRatio.Unknown,
                            EVideoRatio.Ratio4_3, 
                            EVideoRatio.Ratio16_9, 
                            EVideoRatio.RatioFree
                        };

                        // This has the same null and not-in-list handling as the Left/Up branch,
                        // so a missing graph or an unlisted ratio leaves the ratio unchanged.
                        int index = CManager._m.OnGetCurrentGraph() == null ? -1 : Array.IndexOf(ratios, CManager._m.OnGetCurrentGraph().VideoRatio());
                        if (index > -1)
                        {
                            // Example: Ratio4_3 at index 1 steps forward to 2, so Ratio16_9 is
                            // set.
                            index++;
                            // Forward wrap: index 3 (RatioFree) becomes 4, then 0 (Unknown).
                            if (index >= ratios.Length) index = 0;
                            CManager._m.OnGetCurrentGraph().SetVideoRatio(ratios[index]);
                        }

                        // Redrawing after the change moves the frame to the label for the ratio
                        // just set.
                        UpdateImformation();
                        break;
                    }
            }

            return false;
        }
        //////////////////////////////////////////////////////////////////////////////////////////////
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        //////////////////////////////////////////////////////////////////////////////////////////////
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OSDRatioForm));
            this.skinLabel2 = new DaldeRix.Skins.SkinLabel();
            this.Ratio_4_3 = new DaldeRix.Skins.SkinLabel();
            this.Ratio_16_9 = new DaldeRix.Skins.SkinLabel();
            this.Ratio_Unknow = new DaldeRix.Skins.SkinLabel();
            this.Ratio_Free = new DaldeRix.Skins.SkinLabel();
            this.SuspendLayout();
            // 
            // skinLabel2
            // 
            this.skinLabel2.BackColor = System.Drawing.Color.DeepSkyBlue;
            resources.ApplyResources(this.skinLabel2, "skinLabel2");
            this.skinLabel2.Name = "skinLabel2";
            // 
            // Ratio_4_3
            // 
            resources.ApplyResources(this.Ratio_4_3, "Ratio_4_3");
            this.Ratio_4_3.Name = "Ratio_4_3";
            // 
            // Ratio_16_9
            // 
            resources.ApplyResources(this.Ratio_16_9, "Ratio_16_9");
            this.Ratio_16_9.Name = "Ratio_16_9";
            // 
            // Ratio_Unknow
            // 
            resources.ApplyResources(this.Ratio_Unknow, "Ratio_Unknow");
            this.Ratio_Unknow.Name = "Ratio_Unknow";
            // 
            // Ratio_Free
            // 
            resources.ApplyResources(this.Ratio_Free, "Ratio_Free");
            this.Ratio_Free.Name = "Ratio_Free";
            // 
            // OSDRatioForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.Ratio_Free);
            this.Controls.Add(this.Ratio_Unknow);
            this.Controls.Add(this.Ratio_16_9);
            this.Controls.Add(this.Ratio_4_3);
            this.Controls.Add(this.skinLabel2);
            this.Left = 150;
            this.Name = "OSDRatioForm";
            this.Top = 350;
            this.Load += new System.EventHandler(this.OSD_Load);
            this.ResumeLayout(false);

        }
        //////////////////////////////////////////////////////////////////////////////////////////////
    }


    //////////////////////////////////////////////////////////////////////////////////////////////
    //////////////////////////////////////////////////////////////////////////////////////////////
    //////////////////////////////////////////////////////////////////////////////////////////////
    //////////////////////////////////////////////////////////////////////////////////////////////

    //////////////////////////////////////////////////////////////////////////////////////////////
    //////////////////////////////////////////////////////////////////////////////////////////////
    //////////////////////////////////////////////////////////////////////////////////////////////
    //////////////////////////////////////////////////////////////////////////////////////////////

    //////////////////////////////////////////////////////////////////////////////////////////////
    class OSDWindowHelper_OSDRatioForm : OSDWindowHelper
    {
        //////////////////////////////////////////////////////////////////////////////////////////////
        public override string GetName()
        {
            // This string is the same one that InitializeComponent assigns to the form's Name.
            return "OSDRatioForm";
        }
        //////////////////////////////////////////////////////////////////////////////////////////////
        public override bool CreateForm()
        {
            // Each call builds a new form and replaces whatever m_Form held.
            m_Form = new OSDRatioForm();
            // The method always returns true. If the constructor throws, the exception propagates
            // instead of producing false.
            return true;
        }
        //////////////////////////////////////////////////////////////////////////////////////////////
    }
}
