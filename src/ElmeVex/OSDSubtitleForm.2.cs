/*
 * Shows subtitles on an on-screen overlay form, either as up to three lines of text or as bitmaps
 * drawn at given rectangles. The text and bitmaps are kept in static fields shared by every
 * instance. The static receive handlers fill these fields, look up the video graph by ID, hide the
 * graph's caption overlay and show its subtitle overlay. UpdateImformation copies the stored lines
 * into the three outline labels, and BeforDrawOSD paints the stored bitmaps onto the bitmap passed
 * to it. The held bitmaps are disposed and the count reset when a new block starts, when text
 * arrives, when the subtitle is hidden and when the form closes.
 */
using System;
using System.Windows.Forms;
using DaldeRix.Skins;
using System.Drawing;

using DirectShow;

namespace ElmeVex
{
    public partial class OSDSubtitleForm : OSDFormBase
    {
        //////////////////////////////////////////////////////////////////////////////////////////////
        static OSDSubtitleForm()
        {
            // Runs once before the type is first used, so the shared arrays exist before any
            // handler stores into them; the lines start empty and no bitmaps are held.
            m_Line1 = "";
            m_Line2 = "";
            m_Line3 = "";
            m_BitmapCount = 0;
            // Both arrays are sized to MaxBitmapCount, with matching indexes: the bitmap at slot i
            // is drawn into the rectangle at slot i.
            m_BitmapRects = new Rectangle[MaxBitmapCount];
            m_Bitmaps = new Bitmap[MaxBitmapCount];
        }
        //////////////////////////////////////////////////////////////////////////////////////////////
        //////////////////////////////////////////////////////////////////////////////////////////////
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
        //////////////////////////////////////////////////////////////////////////////////////////////
        //////////////////////////////////////////////////////////////////////////////////////////////
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OSDSubtitleForm));
            this.SubtitleLine1 = new DaldeRix.Skins.OutlineLabel();
            this.SubtitleLine2 = new DaldeRix.Skins.OutlineLabel();
            this.SubtitleLine3 = new DaldeRix.Skins.OutlineLabel();
            this.SuspendLayout();
            // 
            // SubtitleLine1
            // 
            resources.ApplyResources(this.SubtitleLine1, "SubtitleLine1");
            this.SubtitleLine1.ForeColor = System.Drawing.Color.White;
            this.SubtitleLine1.Name = "SubtitleLine1";
            this.SubtitleLine1.TextAlign = System.Drawing.ContentAlignment.TopLeft;
            // 
            // SubtitleLine2
            // 
            resources.ApplyResources(this.SubtitleLine2, "SubtitleLine2");
            this.SubtitleLine2.ForeColor = System.Drawing.Color.White;
            this.SubtitleLine2.Name = "SubtitleLine2";
            this.SubtitleLine2.TextAlign = System.Drawing.ContentAlignment.TopLeft;
            // 
            // SubtitleLine3
            // 
            resources.ApplyResources(this.SubtitleLine3, "SubtitleLine3");
            this.SubtitleLine3.ForeColor = System.Drawing.Color.White;
            this.SubtitleLine3.Name = "SubtitleLine3";
            this.SubtitleLine3.TextAlign = System.Drawing.ContentAlignment.TopLeft;
            // 
            // OSDSubtitleForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Fuchsia;
            this.Controls.Add(this.SubtitleLine3);
            this.Controls.Add(this.SubtitleLine2);
            this.Controls.Add(this.SubtitleLine1);
            this.Left = 20;
            this.Name = "OSDSubtitleForm";
            this.Opacity = 0;
            this.Top = 400;
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.OSDSubtitle_FormClosed);
            this.Load += new System.EventHandler(this.OSD_Load);
            this.Shown += new System.EventHandler(this.OSDSubtitleForm_Shown);
            this.ResumeLayout(false);

        }
        //////////////////////////////////////////////////////////////////////////////////////////////
        public override bool IsRadioMode()
        {
            return false;
        }
        //////////////////////////////////////////////////////////////////////////////////////////////
        //////////////////////////////////////////////////////////////////////////////////////////////
        //////////////////////////////////////////////////////////////////////////////////////////////
        public OSDSubtitleForm()
        {
            components = null;
            InitializeComponent();
        }
        //////////////////////////////////////////////////////////////////////////////////////////////
        private void OSD_Load(object sender, EventArgs e)
        {
            // Fills the labels from the shared lines on load, so text that arrived before the form
            // loaded is shown.
            UpdateImformation();
        }
        //////////////////////////////////////////////////////////////////////////////////////////////
        public override void UpdateImformation()
        {
            SubtitleLine1.Text = m_Line1;
            SubtitleLine2.Text = m_Line2;
            SubtitleLine3.Text = m_Line3;
            base.UpdateImformation();
        }
        //////////////////////////////////////////////////////////////////////////////////////////////
        void OSDSubtitle_FormClosed(object sender, FormClosedEventArgs e)
        {
            // The bitmaps are static, so closing the form releases them explicitly.
            HideSubtitlteBitmaps();
        }
        //////////////////////////////////////////////////////////////////////////////////////////////
        //////////////////////////////////////////////////////////////////////////////////////////////
        //////////////////////////////////////////////////////////////////////////////////////////////
        //////////////////////////////////////////////////////////////////////////////////////////////
        protected override void BeforDrawOSD(Bitmap bmp)
        {
            // With a count of zero no Graphics object is created. Each bitmap is scaled into its
            // rectangle in arrival order, so later bitmaps paint over earlier ones where they
            // overlap.
            if (m_BitmapCount > 0)
            {
                Graphics g = Graphics.FromImage(bmp);
                for (int i = 0; i < m_BitmapCount; i++)
                {
                    g.DrawImage(m_Bitmaps[i], m_BitmapRects[i]);
                }
                g.Dispose();
            }
        }
        //////////////////////////////////////////////////////////////////////////////////////////////
        //////////////////////////////////////////////////////////////////////////////////////////////
        private static void HideSubtitlteBitmaps()
        {
            // Disposes each held bitmap and clears its slot, then resets the count; slots at or
            // past the count are not touched.
            for (int i = 0; i < m_BitmapCount; i++)
            {
                m_Bitmaps[i].Dispose();
                m_Bitmaps[i] = null;
            }
            m_BitmapCount = 0;
        }
        //////////////////////////////////////////////////////////////////////////////////////////////
        //////////////////////////////////////////////////////////////////////////////////////////////
        //////////////////////////////////////////////////////////////////////////////////////////////
        //////////////////////////////////////////////////////////////////////////////////////////////
        //////////////////////////////////////////////////////////////////////////////////////////////
        public static void OnHideSubtitleProc(GraphID graphID)
        {
            // The graph may not be found by this ID; the bitmaps are released either way.
            CGraph graph = CVideoWindowList._m.GetGraphByID(graphID);
            if (graph != null) graph.osdSubtitle.Hide();

            HideSubtitlteBitmaps();
        }
        //////////////////////////////////////////////////////////////////////////////////////////////
        //////////////////////////////////////////////////////////////////////////////////////////////
        public static void OnReceiveBitmapSubtitleProc(GraphID graphID, Bitmap bitmap, Rectangle rect, bool bFirstInBlock)
        {
            // Does nothing while subtitles are disabled. Clearing the lines keeps stale text from
            // showing beside the bitmaps when the form next updates.
            if (!CManager._m.osdSubtitle.m_bEnabled) return;
            m_Line1 = m_Line2 = m_Line3 = "";

            CGraph graph = CVideoWindowList._m.GetGraphByID(graphID);
            if (graph != null)
            {
                // A first-in-block bitmap starts a new screen, so the previous block's bitmaps are
                // disposed first; later bitmaps of the same block are added to them.
                if (bFirstInBlock)
                {
                    HideSubtitlteBitmaps();
                }

                // Because of the +1, at most MaxBitmapCount - 1 bitmaps are kept: with a limit of
                // 8, a count of 7 fails the test and further bitmaps of that block are not stored.
                if (m_BitmapCount + 1 < MaxBitmapCount)
                {
                    // A stored bitmap is held until HideSubtitlteBitmaps disposes it.
                    m_Bitmaps[m_BitmapCount] = bitmap;
                    m_BitmapRects[m_BitmapCount] = rect;
                    m_BitmapCount++;
                }

                // Hiding the caption overlay first means the caption and the subtitle are not
                // shown together for this graph.
                graph.osdCaption.Hide();
                graph.osdSubtitle.Show();
            }
            else
            {
                // Without a graph the bitmap is not stored, so it is disposed here.
                if (bitmap != null) bitmap.Dispose();
            }
        }
        //////////////////////////////////////////////////////////////////////////////////////////////
        //////////////////////////////////////////////////////////////////////////////////////////////
        public static void OnReceiveStringsSubtitleProc(GraphID graphID, String line1, String line2, String line3)
        {
            if (!CManager._m.osdSubtitle.m_bEnabled) return;
            // Text subtitles are ignored while the manager's caption state holds a form.
            if (CManager._m.osdCaption.m_Form != null) return;

            CGraph graph = CVideoWindowList._m.GetGraphByID(graphID);
            if (graph != null)
            {
                // Null lines become empty strings, so each label always gets a string.
                m_Line1 = (line1 == null) ? "" : line1;
                m_Line2 = (line2 == null) ? "" : line2;
                m_Line3 = (line3 == null) ? "" : line3;

                // Text replaces any bitmap subtitle, so the held bitmaps are released.
                HideSubtitlteBitmaps();

                graph.osdCaption.Hide();
                graph.osdSubtitle.Show();
            }
        }
        //////////////////////////////////////////////////////////////////////////////////////////////

        private void OSDSubtitleForm_Shown(object sender, EventArgs e)
        {
            // The background is set back to fuchsia each time the form is shown, the same value
            // InitializeComponent assigns.
            this.BackColor = Color.Fuchsia;
        }
    }
}
