/*
 * Video panels share these colors and fonts through static fields, so every reader sees the same
 * values. Each field starts at a built-in default until Init overwrites all ten with the matching
 * values from the main form.
 */
using System.Drawing;

namespace ElmeVex.VideoPanels
{
	class PanelsSkinParams
	{
        static internal void Init(MainForm mf)
        {
            BackColor = mf.BackColor;
            // BackColor2 comes from the form's panel-specific color, whereas BackColor mirrors the
            // form's own background.
            BackColor2 = mf.VodPanelBackColor;
            SelectedBackColor = mf.VodPanelSelectedBackColor;
            ForeColor = mf.VodPanelForeColor;
            BorderColor = mf.VodPanelBorderColor;
            DescriptionForeColor = mf.VodPanelDescriptionForeColor;
            DescriptionBackColor = mf.VodPanelDescriptionBackColor;
            DescriptionPanelBackColor = mf.VodPanelDescriptionPanelBackColor;
            CaptionsFont = mf.VodPanelCaptionsFont;
            DescriptionFont = mf.VodPanelDescriptionFont;
        }

        static public Color BackColor = Color.FromArgb(255, 255, 255, 255);
        static public Color BackColor2 = Color.FromArgb(255, 255, 255, 255);
        static public Color BorderColor = Color.Black;
        static public Color ForeColor = Color.Black;
        static public Color SelectedBackColor = Color.FromArgb(255, 210, 210, 240);
        static public Color DescriptionBackColor = Color.White;
        static public Color DescriptionForeColor = Color.Black;
        static public Color DescriptionPanelBackColor = Color.FromArgb(255, 240, 240, 240);

        /// <summary>
        /// Neither font has a default, so readers get null until Init runs.
        /// </summary>
        static public Font CaptionsFont = null;
        static public Font DescriptionFont = null;
	}
}
