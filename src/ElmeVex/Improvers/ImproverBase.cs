using System;
using System.Drawing;
using System.Windows.Forms;
using DaldeRix.Skins;
using DaldeRix.Skins.Common;
using ElmeVex.Code;
using ElmeVex.OSD2;
using ElmeVex.PEWrapper;
using ElmeVex.VideoPanels;
using IxroTor.Tools;

namespace ElmeVex.Improvers
{
    /// <summary>
    /// Adjusts the main window around skin loading. MainFormSkinOptions.Init picks the one for
    /// the skin type (none, ProgTV, skin file) into _m; the defaults here change nothing.
    /// </summary>
    abstract class ImproverBase
    {
        public static ImproverBase _m;

        /// <summary>System DPI scale (user scale / DPI-corrected scale); 1.5 at 144 DPI.</summary>
        protected static double g_Koof = 1.0;

        /// <summary>Scale of the unskinned parts.</summary>
        public static double NoSkinKoof { get { return UiScale.NoSkinKoof; } }

        public static Font ScaleFont(Font f, double scale) { return UiScale.ScaleFont(f, scale); }

        /// <summary>Check and radio marks of the converted menus (loaded once).</summary>
        public static void InitMenuImages()
        {
            if (DFOS_Menus.CheckBoxImage == null)
                DFOS_Menus.CheckBoxImage = HelperFunctions.LoadImageFromResourceID("view_check_checked_enabled");
            if (DFOS_Menus.RadioBoxImage == null)
                DFOS_Menus.RadioBoxImage = HelperFunctions.LoadImageFromResourceID("radio_button");
        }

        public virtual void UpdateBeforeLoadSkin(MainForm mainForm) { }

        /// <summary>In no-graph mode the video area takes the form colour, else it stays black.</summary>
        public virtual void UpdateAfterLoadSkin(MainForm mainForm)
        {
            mainForm.m_VideoTabControl.BackColor = CMyOptions._m.m_bNoGraphMode ? mainForm.BackColor : Color.Black;
        }

        public virtual void UpdateMainMenu(SkinToolStripMenuItem defItem, MainForm mainForm) { }

        public virtual void UpdateContextMenu(SkinContextMenuStrip menu) { }

        public virtual void UpdateChTreeGuiControlIfNeed(ChTreeGuiControl p, bool needResize) { }

        public virtual void AssignMenuItemProperties2(SkinToolStripMenuItem dest) { }

        public virtual void AssignMenuItemProperties2(SkinToolStripSeparator dest) { }

        public virtual void UpdateStatusBarIfNeed(StatusBarManager m) { }

        /// <summary>
        /// Buttons at the top with heights times g_Koof; the panel holds the button row and the
        /// two lower rows.
        /// </summary>
        public virtual void UpdateBackgroundPlaybackOrRecordPanel(VideoPanels.BackGroundChannelStatePanel p)
        {
            p.CloseButton.Top = 0;
            p.PmsButton.Top = 0;
            p.CloseButton.Height = (int)(p.CloseButton.Height * g_Koof);
            p.PmsButton.Height = (int)(p.PmsButton.Height * g_Koof);
            p.panel2.Height = p.PmsButton.Height;
            p.Height = Math.Max(p.PmsButton.Height, p.panel2.Height) +
                       p.panel1.Height + p.StatusBar_EpgLine.Height;
        }

        /// <summary>
        /// ScaleDirect is the user scale in percent. The DPI-corrected part is what is left after
        /// the system enlarged by DPI: 150 at 144 DPI gives 100.
        /// </summary>
        public void UpdateScaleDependedFromDpi(int ScaleDirect)
        {
            UiScale.SetUserPercent(ScaleDirect);
            double dpi = UiScale.SystemDensity * UiScale.DesignDpi;
            int s = (int)(ScaleDirect * (96.0 / dpi));
            MyGuiScale.g_FontScaleDivBySys = s / 100f;
            MyGuiScale.g_FontScaleUserValue = ScaleDirect / 100f;
            g_Koof = MyGuiScale.g_FontScaleUserValue / MyGuiScale.g_FontScaleDivBySys;
        }

        /// <summary>The scale is application wide; the form takes it when the skin loads.</summary>
        public void UpdateScaleDependedFromDpi(MainForm mainForm, int ScaleDirect)
        {
            UpdateScaleDependedFromDpi(ScaleDirect);
        }

        /// <summary>
        /// Plain strips take the DPI-corrected scale; skinned ones get a fixed height from the font
        /// and padding, times the user scale. Child strips follow.
        /// </summary>
        public static void UpdateMainMenuScale(ToolStrip it)
        {
            if (!(it is SkinToolStrip || it is SkinMenuStrip))
            {
                if (it.Font != null) it.Font = ScaleFont(it.Font, MyGuiScale.g_FontScaleDivBySys);
            }
            else
            {
                if (it.Font != null) it.Font = new Font(it.Font.Name, it.Font.Size * MyGuiScale.g_FontScaleDivBySys, it.Font.Style);
                it.AutoSize = false;
                it.Height = (int)(it.Font.Size + MyGuiScale.g_FontScaleDivBySys + 0.99f)
                    + it.Padding.Size.Height + it.Margin.Size.Height;
                float scale = MyGuiScale.g_FontScaleUserValue;
                it.Padding = new Padding((int)(it.Padding.Left * scale), (int)(it.Padding.Top * scale),
                    (int)(it.Padding.Right * scale), (int)(it.Padding.Bottom * scale));
                it.Height = (int)(it.Height * scale);
            }
            foreach (var c in it.Items)
            {
                var ts = c as ToolStrip;
                if (ts != null) UpdateMainMenuScale(ts);
            }
        }
    }
}
