/*
 * Holds the colours and fonts used by the video panels as shared static fields. The initialisers
 * are fallbacks; Init overwrites every field from the MainForm's VodPanel properties, and until it
 * runs both fonts are null, so anything drawing with them must cope with a missing font.
 */
using System.Drawing;

namespace ElmeVex.VideoPanels
{
    class PanelsSkinParams
    {
        public static Color BackColor = Color.FromArgb(255, 255, 255, 255);
        public static Color BackColor3 = Color.FromArgb(255, 255, 255, 255);
        public static Color BorderColor = Color.Black;
        public static Color ForeColor = Color.Black;
        public static Color SelectedBackColor = Color.FromArgb(255, 210, 210, 240);
        public static Color DescriptionBackColor = Color.White;
        public static Color DescriptionForeColor = Color.Black;
        public static Color DescriptionPanelBackColor = Color.FromArgb(255, 240, 240, 240);
        public static Font CaptionsFont = null;
        public static Font DescriptionFont = null;
        /// <summary>
        /// Code reading these fields before Init gets the defaults; a later Init call replaces all
        /// ten values at once from the given form.
        /// </summary>
        internal static void Init(MainForm mf)
        {
            BackColor = mf.VodPanelBackColor;
            // BackColor3 takes the same source as BackColor, so after Init the two always match.
            BackColor3 = mf.VodPanelBackColor;
            SelectedBackColor = mf.VodPanelSelectedBackColor;
            ForeColor = mf.VodPanelForeColor;
            BorderColor = mf.VodPanelBorderColor;
            DescriptionForeColor = mf.VodPanelDescriptionForeColor;
            DescriptionBackColor = mf.VodPanelDescriptionBackColor;
            DescriptionPanelBackColor = mf.VodPanelDescriptionPanelBackColor;
            CaptionsFont = mf.VodPanelCaptionsFont;
            DescriptionFont = mf.VodPanelDescriptionFont;
        }
    }
}
