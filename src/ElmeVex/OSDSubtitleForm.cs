/*
 * Shows subtitles over a video window, either as up to three text lines or as bitmaps drawn into
 * the OSD bitmap. Static receive procedures take a graph ID and look up its video window. They
 * store the text or bitmaps in static fields that every instance shares, hide the caption OSD and
 * show the subtitle OSD. UpdateImformation and BeforDrawOSD then read that shared state. Hiding
 * the subtitle or closing the form disposes the stored bitmaps and resets the count, and the
 * background colour is made fully transparent and used as the transparency key.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Diagnostics.CodeAnalysis;
using System.Security;
using System.Security.Permissions;
using DaldeRix.Skins;

//*****************************************************************************

namespace ElmeVex
{
    //-------------------------------------------------------------------------

    public partial class OSDSubtitleForm : OSDForm
    {
        #region Designer generated code

        protected override void Dispose( bool disposing )	
        {
            if( disposing && components != null )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        } 

        //---------------------------------------------------------------------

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
            // OSDSubtitle
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.Fuchsia;
            this.Controls.Add(this.SubtitleLine3);
            this.Controls.Add(this.SubtitleLine2);
            this.Controls.Add(this.SubtitleLine1);
            this.Left = 20;
            this.Name = "OSDSubtitle";
            this.Opacity = 0D;
            this.Top = 430;
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.OSDSubtitle_FormClosed);
            this.Load += new System.EventHandler(this.OSDSubtitle_Load);
            this.Skined += new DaldeRix.Skins.SkinedHandler(this.OSDSubtitle_Skined);
            this.Shown += new System.EventHandler(OSDSubtitle_Shown);
            this.ResumeLayout(false);
        }

        #endregion

        public override bool IsRadioMode()
        {
            return false;
        }

        public OSDSubtitleForm()
        {
            // This call is required by the Windows Form Designer.
            components = null;
            InitializeComponent();

            // FromArgb(0, color) keeps the RGB of each colour but sets alpha to 0, so the Fuchsia
            // background and the label backgrounds become fully transparent.
            BackColor = Color.FromArgb(0, BackColor);
            SubtitleLine3.BackColor = Color.FromArgb(0, SubtitleLine3.BackColor);
            SubtitleLine2.BackColor = Color.FromArgb(0, SubtitleLine2.BackColor);
            SubtitleLine1.BackColor = Color.FromArgb(0, SubtitleLine1.BackColor);
        }

        private void OSDSubtitle_Load(object sender, System.EventArgs e)
        {
            BackColor = Color.FromArgb(0, BackColor);
            SubtitleLine3.BackColor = Color.FromArgb(0, SubtitleLine3.BackColor);
            SubtitleLine2.BackColor = Color.FromArgb(0, SubtitleLine2.BackColor);
            SubtitleLine1.BackColor = Color.FromArgb(0, SubtitleLine1.BackColor);

            // Windows Forms shows areas painted in the TransparencyKey colour as see-through, so
            // only the outlined text or the subtitle bitmaps remain visible.
            this.TransparencyKey = BackColor;

            UpdateImformation();
        }

        public override void UpdateImformation()
        {
            // Copies the shared static lines into the labels; an empty string clears a label.
            SubtitleLine1.Text = m_Line1;
            SubtitleLine2.Text = m_Line2;
            SubtitleLine3.Text = m_Line3;
            base.UpdateImformation();
        }

        //---------------------------------------------------------------------

        private void OSDSubtitle_FormClosed(object sender, System.Windows.Forms.FormClosedEventArgs e)
        {
            HideSubtitleProc();
        }

        /// <summary>
        /// These fields are static, so one set of subtitle lines and bitmaps is shared by all
        /// instances of the form.
        /// </summary>
        private static string m_Line1 = "";
        private static string m_Line2 = "";
        private static string m_Line3 = "";

        /// <summary>
        /// m_BitmapCount is the number of filled slots in the parallel arrays below; bitmap i is
        /// drawn scaled into rectangle i.
        /// </summary>
        private static int m_BitmapCount = 0;
        private static Rectangle[] m_BitmapRects = new Rectangle[MaxBitmapCount];
        private static Bitmap[] m_Bitmaps = new Bitmap[MaxBitmapCount];

        protected override void BeforDrawOSD(System.Drawing.Bitmap bmp)
        {
            // With no bitmaps stored, the OSD bitmap is left as it is so the text labels show.
            // Otherwise the bitmap is cleared to the transparent background and each stored bitmap
            // is drawn in slot order.
            if (m_BitmapCount > 0)
            {
                Graphics g = Graphics.FromImage(bmp);
                g.Clear(BackColor);
                for (int i = 0; i < m_BitmapCount; i++)
                {
                    g.DrawImage(m_Bitmaps[i], m_BitmapRects[i]);
                }
                g.Dispose();
            }
        }

        //---------------------------------------------------------------------

        private static void HideSubtitleProc()
        {
            // Stored bitmaps belong to this class once received, so they are disposed here and the
            // count is reset; the next block then starts filling from slot 0.
            for (int i = 0; i < m_BitmapCount; i++)
            {
                m_Bitmaps[i].Dispose();
                m_Bitmaps[i] = null;
            }
            m_BitmapCount = 0;
        }

        public static void OnHideSubtitleProc(int graphID)
        {
            LocalVideoWindowItem videoWindow = LocalVideoWindowItem.manager.ViewWindowsList.GetVideoWindow(graphID);
            if (videoWindow != null)
                videoWindow.osdSubtitle.Hide();
            HideSubtitleProc();
        }

        public static void OnReceiveBitmapSubtitleProc(int graphID, Bitmap bitmap, Rectangle rect, bool bFirstInBlock)
        {
            // Text lines are cleared so that only bitmaps are shown while bitmap subtitles arrive.
            if (!ManageStreams.CTVfmPlay2.InterfaceExists()) return;
            m_Line3 = m_Line2 = m_Line1 = "";
            LocalVideoWindowItem videoWindow = LocalVideoWindowItem.manager.ViewWindowsList.GetVideoWindow(graphID);
            if (videoWindow != null)
            {
                // The first bitmap of a block discards the previous block's bitmaps before it is
                // stored.
                if (bFirstInBlock)
                {
                    HideSubtitleProc();
                }
                // A bitmap is stored only while count + 1 is below MaxBitmapCount, so at most
                // MaxBitmapCount - 1 slots are filled.
                if (m_BitmapCount + 1 < MaxBitmapCount)
                {
                    m_Bitmaps[m_BitmapCount] = bitmap;
                    m_BitmapRects[m_BitmapCount] = rect;
                    m_BitmapCount++;
                }

                videoWindow.osdCaption.Hide();
                videoWindow.osdSubtitle.Show();
            }
            else
            {
                // With no matching video window nothing takes the bitmap, so it is disposed here.
                if (bitmap != null)
                {
                    bitmap.Dispose();
                }
            }
        }

        public static void OnReceiveStringsSubtitleProc(int graphID, String line1, String line2, String line3)
        {
            if (!ManageStreams.CTVfmPlay2.InterfaceExists()) return;
            LocalVideoWindowItem videoWindow = LocalVideoWindowItem.manager.ViewWindowsList.GetVideoWindow(graphID);
            if (videoWindow != null)
            {
                if (line3 != null && line3 != "")
                {
                    m_Line1 = line1 == null ? "" : line1;
                    m_Line2 = line2 == null ? "" : line2;
                    m_Line3 = line3 == null ? "" : line3;
                }
                else
                {
                    m_Line1 = "";
                    m_Line2 = line1 == null ? "" : line1;
                    m_Line3 = line2 == null ? "" : line2;
                }

                // Stored bitmaps are dropped so that BeforDrawOSD does not paint over the text.
                HideSubtitleProc();
  
                videoWindow.osdCaption.Hide();
                videoWindow.osdSubtitle.Show();
            }
        }

        //---------------------------------------------------------------------

        private void OSDSubtitle_Shown(object sender, EventArgs e)
        {
        }

        private void OSDSubtitle_Skined(object sender, EventArgs e)
        {

        }
    }
}
