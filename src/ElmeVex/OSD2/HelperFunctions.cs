using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Windows.Forms;
using IxroTor.Tools;

namespace ElmeVex.OSD2
{
    /// <summary>
    /// Images, fonts and drawing helpers of the OSD windows and the dialog views.
    /// </summary>
    public static class HelperFunctions
    {
        /// <summary>
        /// An image of the program's resources; missing art is a blank placeholder.
        /// </summary>
        public static Image LoadImageFromResourceID(string id)
        {
            try
            {
                Image img = Properties.Resources.ResourceManager.GetObject(id) as Image;
                if (img != null)
                    return img;
            }
            catch (System.Resources.MissingManifestResourceException) { }
            return new Bitmap(16, 16);
        }

        /// <summary>
        /// An image of the GUI (list and menu) set, scaled for the screen.
        /// </summary>
        public static Image LoadGuiImageFromResourceID(string id)
        {
            Image img = LoadImageFromResourceID(id);
            int w = Scale(img.Width), h = Scale(img.Height);
            if (w == img.Width && h == img.Height)
                return img;
            var res = new Bitmap(img, Math.Max(1, w), Math.Max(1, h));
            img.Dispose();
            return res;
        }

        public static int Scale(int v)
        {
            return UiScale.Px(null, v);
        }

        /// <summary>
        /// The OSD font of a size in device independent pixels.
        /// </summary>
        public static Font CreateOsdFontDip(double sizeDip)
        {
            return new Font(SystemFonts.DefaultFont.FontFamily, (float)(sizeDip * UiScale.SystemDensity), GraphicsUnit.Pixel);
        }

        public static Font CreateOsdSubtitlesFontDip(double sizeDip)
        {
            return new Font(CPC.Engines.Settings.AVSettings.SubtitlesFont, (float)(sizeDip * UiScale.SystemDensity), GraphicsUnit.Pixel);
        }

        /// <summary>
        /// In the simple OSD mode the windows are not transparent: the background is filled.
        /// </summary>
        public static void ClearBackgroundIfNeed(Graphics gr)
        {
            if (bc.MyCrashManager._m.SimpleOSDMode)
                gr.Clear(ProgSharedRes.WFBackgroudManager.CreateGradientBackgroundColor(ProgSharedRes.WFBackgroudManager.GetOsdTransparency())[1]);
        }

        public static void SetMaxQuality(Graphics gr)
        {
            gr.SmoothingMode = SmoothingMode.HighQuality;
            gr.InterpolationMode = InterpolationMode.HighQualityBicubic;
            gr.TextRenderingHint = TextRenderingHint.AntiAliasGridFit;
            gr.PixelOffsetMode = PixelOffsetMode.HighQuality;
        }

        /// <summary>
        /// Docks the control at the top of the parent, below the controls placed before it.
        /// </summary>
        public static void SetTopOfControl(Control parent, Control c)
        {
            c.Dock = DockStyle.Top;
            parent.Controls.Add(c);
            c.BringToFront();
        }
    }
}
