/*
 * Adjusts the main form, panels, menus and channel list to fit the active skin and the screen DPI.
 * UpdateScaleDependedFromDpi reads the larger DPI axis once and derives three values: a
 * DPI-corrected percent, the two MyGuiScale factors, and g_Koof, their ratio. UpdateBeforeSkin and
 * UpdateAfterSkin each reduce the skin file name to a lowercase name without its extension, and
 * switch on it to move controls or rescale fonts by 1/g_Koof. Some skins reset the scale in
 * UpdateBeforeSkin, so the later calls that read g_Koof see the recomputed value.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using DaldeRix.Skins;
using DaldeRix.Skins.Common;
using ElmeVex.OSD2;
using ElmeVex.PEWrapper;
using ElmeVex.VideoPanels;

namespace ElmeVex
{
    internal class GuiSkinImprover
    {
        private static int m__ScaleDependedFromDpi;

        /// <summary>
        /// Returns the same Font instance when scale is exactly 1, and otherwise a new font with
        /// the size multiplied. For example, 12pt with scale 1/1.5 gives 8pt.
        /// </summary>
        public static Font ScaleFont(Font f, double scale)
        {
            if (scale != 1)
            {
                var a = new System.Drawing.Font(f.FontFamily, (float)((double)f.Size * scale), f.Style);
                return a;
            }
            else
                return f;
        }

        /// <summary>
        /// Lowercased skin file name without directory or extension, and "" when no skin is
        /// applied. UpdateChannelList reads it to tell the default look apart.
        /// </summary>
        static string g_CurrentSkinName = "";
        /// <summary>
        /// Ratio of the user scale to the DPI-corrected scale, set only by
        /// UpdateScaleDependedFromDpi. Fonts are divided by it and heights multiplied by it.
        /// </summary>
        static float g_Koof = 1f;

        /// <summary>
        /// Встановити перед застосуванням скіна
        /// </summary>
        public static void UpdateBeforeSkin(MainForm f, string skinname)
        {
            // ---- считываем имя текущего скина для дальнейшей борьбы с геометрией программы ----
            g_CurrentSkinName = String.IsNullOrEmpty(skinname)
                                ? ""
                                : Path.GetFileNameWithoutExtension(skinname).ToLower();

            CPC.UILog.Log("BeforeSkin: " + skinname);
            switch (g_CurrentSkinName)
            {
                case "":
                    // Default look: the time label takes the right end of skinPanel1, and the
                    // panel sits flush with the right edge of its parent. For example, a label 80
                    // wide and a panel 20 high make the panel 140 wide with the label at 60. In a
                    // parent 800 wide the panel's left is 660.
                    f.NavigationTimeLabel.Top = 0;
                    f.skinPanel1.Width = f.NavigationTimeLabel.Width + (3 * f.skinPanel1.Height);
                    f.NavigationTimeLabel.Left = f.skinPanel1.Width - f.NavigationTimeLabel.Width;
                    f.skinPanel1.Left = f.skinPanel1.Parent.ClientSize.Width - f.skinPanel1.Width;

                    f.NavigationTimeLabel.Font = ScaleFont(f.NavigationTimeLabel.Font, 1f / g_Koof);
                    // The tab control's font comes from skinTabPage1's font, not from its own.
                    f.ChannelsTabControl.Font = ScaleFont(f.skinTabPage1.Font, 1f / g_Koof);
                    break;

                // These three labels fall through to the group below and share the scale reset.
                case "groove style red":
                case "groove style blue":
                case "groove style orange":

                case "winamp style":
                case "windows 8":
                case "redwin8":
                case "wmp 11":
                case "sunny":
                case "e.m":
                case "the sims 3":
                    CPC.UILog.Log("BeforeSkin: SetDefaultScale");
                    // Recomputes g_Koof from the default scale, so the font and height changes in
                    // UpdateAfterSkin use that value rather than the earlier user value.
                    UpdateScaleDependedFromDpi(ElmeVex.bc.Options.UIOptions.GetDefaultScale());
                    break;

            }
            CPC.UILog.Log("BeforeSkin: Koof=" + g_Koof.ToString());
        }

        public static void UpdateBackgroundPlaybackOrRecordPanel(BackGroundChannelStatePanel p)
        {
            // Buttons are pinned to the top before their heights are scaled by g_Koof. The int
            // cast truncates, so 23 × 1.5 gives 34.
            p.CloseButton.Top = 0;
            p.PmsButton.Top = 0;
            p.CloseButton.Height = (int)(p.CloseButton.Height * g_Koof);
            p.PmsButton.Height = (int)(p.PmsButton.Height * g_Koof);
            p.panel2.Height = p.PmsButton.Height;
            // The Max keeps the button row at least as tall as the buttons; the panel's
            // total height is the button row plus the two lower rows.
            p.Height = Math.Max(p.PmsButton.Height, p.panel2.Height) +
                       p.panel1.Height + p.StatusBar_EpgLine.Height;
        }

        /// <summary>
        /// Встановити після застосування скіна
        /// </summary>
        public static void UpdateAfterSkin(MainForm f, string skinname)
        {
            // Derived again from the argument, so this method does not depend on UpdateBeforeSkin
            // having been called with the same name.
            g_CurrentSkinName = String.IsNullOrEmpty(skinname)
                                ? ""
                                : Path.GetFileNameWithoutExtension(skinname).ToLower();

            CPC.UILog.Log("UpdateAfterSkin: " + g_CurrentSkinName);

            // Skinned buttons get their checked-state regions sized to match the normal region.
            if (g_CurrentSkinName == "") UpdateAllNotSkinButtons(f);
            else UpdateAllSkinButtons(f);

            switch (g_CurrentSkinName)
            {
                case "":
                    // The navigator grows with g_Koof, while the status bar grows with the
                    // DPI-corrected factor instead.
                    f.m_ExtControlsPanel.m_ChannelListsNavigator.Height =
                        (int)(f.m_ExtControlsPanel.m_ChannelListsNavigator.Height * g_Koof);
                    // скорректировать размеры в зависмости от системного dpi
                    f.StatusBarPanel.Height = (int)(f.StatusBarPanel.Height *
                                                    MyGuiScale.g_FontScaleDivBySys);
                    break;
                case "skin1":
                    f.NavigationTimeLabel.Left += 10;
                    f.NavigationTimeLabel.Font = ScaleFont(f.NavigationTimeLabel.Font, 1f / g_Koof);
                    break;

                case "wmp 11":
                    f.MainMenu.DefaultMenuItem.Font = ScaleFont(f.MainMenu.DefaultMenuItem.Font, 1f / g_Koof);
                    f.NavigationTimeLabel.Font = ScaleFont(f.NavigationTimeLabel.Font, 1f / g_Koof);
                    break;

                case "glassy":
                case "sunny":
                case "windows 8":
                    f.NavigationTimeLabel.Font = ScaleFont(f.NavigationTimeLabel.Font, 1f / g_Koof);
                    break;

                case "groove style red":
                case "groove style blue":
                case "groove style orange":
                    f.NavigationTimeLabel.Font = ScaleFont(f.NavigationTimeLabel.Font, 1f / g_Koof);
                    break;

                case "winamp style":
                    // The label is left untouched at a ratio of 1. The traffic statistic font is
                    // always shrunk by the extra 1.2 divisor. With g_Koof 1.5 both scale by 1/1.8,
                    // about 0.56.
                    if (g_Koof != 1)
                        f.NavigationTimeLabel.Font = ScaleFont(f.NavigationTimeLabel.Font, (1 / (g_Koof * 1.2)));
                    f.MainMenu.Height = (int)(f.MainMenu.Height * g_Koof);
                    f.StatusBar_NetworkTrafficStatistic.Font = ScaleFont(f.StatusBar_NetworkTrafficStatistic.Font,
                                                                         (1 / (g_Koof * 1.2)));

                    f.StatusBar_ChannelCaption.Font = ScaleFont(f.skinTabPage1.Font, 1f / g_Koof);
                    break;
            }

            // With bNoGraphMode set, the video tabs take the form's colour; otherwise they are
            // black.
            f.m_VideoTabControl.BackColor = CMyOptions._m.bNoGraphMode
                                                ? f.BackColor
                                                : Color.Black;
        }

        /// <summary>
        /// Walks the control tree depth first. It does not descend into a SkinButton's own
        /// children.
        /// </summary>
        private static void UpdateAllSkinButtons(Control c)
        {
            foreach (var w in c.Controls)
            {
                if (w is SkinButton)
                    UpdateSkinButtonSkinButton(w as SkinButton);
                else
                {
                    var ww = w as Control;
                    if (ww != null)
                        UpdateAllSkinButtons(ww);
                }
            }
        }

        private static void UpdateAllNotSkinButtons(Control c)
        {
            foreach (var w in c.Controls)
            {
                if (w is SkinButton)
                    UpdateSkinButtonNotSkinButton(w as SkinButton);
                else
                {
                    var ww = w as Control;
                    if (ww != null)
                        UpdateAllNotSkinButtons(ww);
                }
            }
        }

        /// <summary>
        /// Copies the normal region's width and height to all five checked-state regions.
        /// </summary>
        private static void UpdateSkinButtonSkinButton(SkinButton b)
        {
            int w = b.RegionNormal.Width;
            int h = b.RegionNormal.Height;

            b.RegionCheckedActive.Width = w;
            b.RegionCheckedNormal.Width = w;
            b.RegionCheckedPressed.Width = w;
            b.RegionCheckedDisable.Width = w;
            b.RegionCheckedFocus.Width = w;

            b.RegionCheckedActive.Height = h;
            b.RegionCheckedNormal.Height = h;
            b.RegionCheckedPressed.Height = h;
            b.RegionCheckedDisable.Height = h;
            b.RegionCheckedFocus.Height = h;
        }

        private static void UpdateSkinButtonNotSkinButton(SkinButton b)
        {
        }

        public static void UpdateChannelList(ChTreeGuiControl list)
        {
            if (string.IsNullOrEmpty(g_CurrentSkinName))
            {
                // One loaded image is shared by the four favorite-attribute slots, both selected
                // and unselected in both styles. With a skin applied, the images are left as they
                // are.
                Image favoritesProg = HelperFunctions.LoadImageFromResourceID("list_favorite");
                list.ChannelLargeStyle.Unselected.FavoriteAttr.Image = favoritesProg;
                list.ChannelLargeStyle.Selected.FavoriteAttr.Image = favoritesProg;
                list.ChannelCompactStyle.Selected.FavoriteAttr.Image = favoritesProg;
                list.ChannelCompactStyle.Unselected.FavoriteAttr.Image = favoritesProg;
            }
        }

        public static void UpdateMenuScale(ToolStrip it)
        {
            // Plain strips scale their font by ScaleF. Skin strips use the MyGuiScale factors and
            // get a fixed height.
            bool is_skin_style = it is SkinToolStrip || it is SkinMenuStrip;

            if (!is_skin_style)
            {
                if (it.Font != null) it.Font = ScaleFont(it.Font, ScaleF);
            }
            else
            {
                if (it.Font != null) it.Font = new Font(it.Font.Name,
                    it.Font.Size * DaldeRix.Skins.Common.MyGuiScale.g_FontScaleDivBySys
                    , it.Font.Style);

                it.AutoSize = false;
                // The height is computed from the font, padding and margin before the padding is
                // rescaled. For example, a 9pt font with DivBySys 1.0 gives (int)10.99 = 10, plus
                // the vertical padding and margin. The padding and the height are then multiplied
                // by the user value.
                it.Height = (int)((float)it.Font.Size + DaldeRix.Skins.Common.MyGuiScale.g_FontScaleDivBySys + 0.99f)
                    + it.Padding.Size.Height + it.Margin.Size.Height;

                float scale = DaldeRix.Skins.Common.MyGuiScale.g_FontScaleUserValue;
                it.Padding = new Padding((int)(it.Padding.Left * scale),
                    (int)(it.Padding.Top * scale),
                    (int)(it.Padding.Right * scale),
                    (int)(it.Padding.Bottom * scale));

                it.Height = (int)(it.Height * DaldeRix.Skins.Common.MyGuiScale.g_FontScaleUserValue);
            }

            if (it.Items != null)
            {
                // Recurses only into items that are themselves ToolStrip instances.
                foreach (var c in it.Items)
                {
                    var ts = c as ToolStrip;
                    if (ts != null)
                    {
                        UpdateMenuScale(ts);
                    }
                }
            }
        }

        /// <summary>
        /// -1 marks that the DPI has not yet been read. The first call to
        /// UpdateScaleDependedFromDpi caches it.
        /// </summary>
        static double m__maxDPI = -1;

        public bool IsNeedScale
        {
            get { return m__ScaleDependedFromDpi != 100; }
        }

        public int _Scale
        {
            get { return m__ScaleDependedFromDpi; }
        }

        public static float ScaleF
        {
            get { return m__ScaleDependedFromDpi / 100f; }
        }

        /// <summary>
        /// ScaleDirect is a percent. For example, 150 at 144 DPI gives 150 × 96 / 144 = 100, so
        /// DivBySys is 1.0, UserValue is 1.5 and g_Koof is 1.5. At 96 DPI with 100, all three
        /// factors are 1.
        /// </summary>
        public static void UpdateScaleDependedFromDpi(int ScaleDirect)
        {
            double s;
            if (m__maxDPI < 0)
            {
                int x, y;
                CommonWin32.Display.GetDPI(out x, out y);

                m__maxDPI = Math.Max(x, y);
            }

            s = ScaleDirect * (96.0 / m__maxDPI);
            // The int cast truncates, so the DPI-corrected percent can be slightly below the exact
            // quotient, and g_Koof is then slightly above dpi/96.
            m__ScaleDependedFromDpi = (int)s;
            MyGuiScale.g_FontScaleDivBySys = m__ScaleDependedFromDpi / 100f;
            MyGuiScale.g_FontScaleUserValue = ScaleDirect / 100f;
            g_Koof = MyGuiScale.g_FontScaleUserValue / MyGuiScale.g_FontScaleDivBySys;
        }
    }
}
