/*
 * Scales the unskinned main window by UiScale.NoSkinKoof and loads resource pictures that follow
 * the colour theme. UpdateAfterLoadSkin flattens the sound and quick-URL buttons and pins each
 * small options button to the right edge of its parent. It then runs ApplyScaleKoofForNoSkin to
 * scale the menu, toolbar, panels, buttons, labels and fonts, and pins the buttons again. Bounds
 * are scaled through ResizeControl and ResizeControlFixTop. Each picture is drawn into a fresh
 * bitmap with the ApplyMaxQuality settings, either unchanged or through a colour-inverting matrix.
 * Many steps multiply current values, so running them again on the same controls scales them
 * again.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Windows.Forms;

using DaldeRix.Skins;

using ElmeVex.PEWrapper;
using ElmeVex.OSD2;

using IxroTor;
using IxroTor.Tools;

namespace ElmeVex.Improvers
{
    /// <summary>
    /// Base adjustments for the unskinned look: scales fonts, panels, buttons and icons by
    /// UiScale.NoSkinKoof and loads theme-dependent pictures.
    /// </summary>
    class NoSkinImproverBase : ImproverBase
    {
        public override void UpdateAfterLoadSkin(MainForm mainForm)
        {
            // Flat style with a zero border size removes the button's border.
            mainForm.MuteButton.FlatStyle = FlatStyle.Flat;
            mainForm.MuteButton.FlatAppearance.BorderSize = 0;

            mainForm.ChangeAudioTrackButton.FlatStyle = FlatStyle.Flat;
            mainForm.ChangeAudioTrackButton.FlatAppearance.BorderSize = 0;

            mainForm.m_QuickUrlPanelControl.QuickUrlOptionsButton.FlatStyle = FlatStyle.Flat;


            // The options buttons get half the mute button's current, unscaled width; e.g. a
            // 24-pixel mute button gives 12.
            int w = mainForm.MuteButton.Width / 2;

            SetOptionsButtonWidth(mainForm.m_QuickUrlPanelControl.QuickOpenUrlButton, 
                mainForm.m_QuickUrlPanelControl.QuickUrlOptionsButton, w);

            SetOptionsButtonWidth(mainForm.MuteButton,
                mainForm.ChangeAudioTrackButton, w);

            mainForm.StatusBar_RecordFree.AutoSize = true;
            mainForm.StatusBar_RecordSize.AutoSize = true;

            // The widths set above are multiplied by the scale factor along with everything else;
            // the right-edge pinning is then redone with the scaled widths.
            ApplyScaleKoofForNoSkin(mainForm);

            SetOptionsButtonWidth(mainForm.m_QuickUrlPanelControl.QuickOpenUrlButton,
                mainForm.m_QuickUrlPanelControl.QuickUrlOptionsButton, mainForm.m_QuickUrlPanelControl.QuickUrlOptionsButton.Width);

            SetOptionsButtonWidth(mainForm.MuteButton,
                mainForm.ChangeAudioTrackButton, mainForm.ChangeAudioTrackButton.Width);

        }


         public override void UpdateContextMenu(SkinContextMenuStrip menu)
        {
            // The font is scaled before the base call, so the base works with the scaled font;
            // each call scales the menu's current font again.
            menu.Font = UiScale.ScaleFont(menu.Font, UiScale.NoSkinKoof);
            base.UpdateContextMenu(menu);
        }

        /// <summary>
        /// Pins options flush to the right edge of its parent's client area and mute directly to
        /// its left, both computed from the options button's parent width. E.g. client width 200,
        /// newW 12 and mute width 24 give options.Left 188 and mute.Left 164.
        /// </summary>
        void SetOptionsButtonWidth(SkinButton mute, SkinButton options, int newW)
        {
            options.Width = newW;
            options.Left = options.Parent.ClientSize.Width - newW;
            mute.Left = options.Parent.ClientSize.Width - newW - mute.Width;
        }

        public override void UpdateChTreeGuiControlIfNeed(ChTreeGuiControl p, bool needResize)
        {

            // Padding and fonts change only when needResize is set, since each pass multiplies the
            // current font sizes; the favourite picture below is set on every call.
            if (needResize)
            {

                int w = p.Width;
                int ww = MainForm._m.m_LeftPanel.Width;

                // Half the width difference becomes the left and right padding of the navigator,
                // quick-URL and sound panels; e.g. left panel 300 and control 260 give 20 on each
                // side.
                int P = (ww - w) / 2;

                MainForm._m.m_ExtControlsPanel.m_ChannelListsNavigator.Padding = new Padding(P, 0, P, 0);
                MainForm._m.m_ExtControlsPanel.m_ChannelListsNavigator.OpenListButton.Visible = false;

                MainForm._m.QuickUrlPanel.Padding = new Padding(P, 0, P, 0);
                MainForm._m.SoundControlPanel.Padding = new Padding(P, 0, P, 0);

                double k = UiScale.NoSkinKoof;

                p.ChannelCompactStyle.Selected.Caption.Font = UiScale.ScaleFont(p.ChannelCompactStyle.Selected.Caption.Font, k);
                p.ChannelCompactStyle.Unselected.Caption.Font = UiScale.ScaleFont(p.ChannelCompactStyle.Unselected.Caption.Font, k);

                p.ChannelCompactStyle.Selected.Description.Font = UiScale.ScaleFont(p.ChannelCompactStyle.Selected.Description.Font, k);
                p.ChannelCompactStyle.Unselected.Description.Font = UiScale.ScaleFont(p.ChannelCompactStyle.Unselected.Description.Font, k);


                p.ChannelLargeStyle.Selected.Caption.Font = UiScale.ScaleFont(p.ChannelLargeStyle.Selected.Caption.Font, k);
                p.ChannelLargeStyle.Unselected.Caption.Font = UiScale.ScaleFont(p.ChannelLargeStyle.Unselected.Caption.Font, k);

                p.ChannelLargeStyle.Selected.Description.Font = UiScale.ScaleFont(p.ChannelLargeStyle.Selected.Description.Font, k);
                p.ChannelLargeStyle.Unselected.Description.Font = UiScale.ScaleFont(p.ChannelLargeStyle.Unselected.Description.Font, k);

                p.FolderStyle.Selected.Font = UiScale.ScaleFont(p.FolderStyle.Selected.Font, k);
                p.FolderStyle.Unselected.Font = UiScale.ScaleFont(p.FolderStyle.Unselected.Font, k);

            }

            // One loaded picture is shared by all four favourite attributes, selected and
            // unselected, compact and large.
            Image img = HelperFunctions.LoadImageFromResourceID("list_favorite");

            p.ChannelLargeStyle.Unselected.FavoriteAttr.Image = img;
            p.ChannelLargeStyle.Selected.FavoriteAttr.Image = img;
            p.ChannelCompactStyle.Selected.FavoriteAttr.Image = img;
            p.ChannelCompactStyle.Unselected.FavoriteAttr.Image = img;
        }

        static void ApplyScaleKoofForNoSkin(MainForm mainForm)
        {
            double k = UiScale.NoSkinKoof;


            mainForm.MainMenu.Font = UiScale.ScaleFont(mainForm.MainMenu.Font, k);
            // Five pixels are added before scaling and the result is truncated; e.g. height 24 at
            // k=1.5 gives 29*1.5 = 43.5, so 43. AutoSize is turned off so the menu keeps that
            // height.
            mainForm.MainMenu.Height = (int)((mainForm.MainMenu.Height + 5) * k);
            mainForm.MainMenu.AutoSize = false;

            mainForm.m_ExtControlsPanel.m_ChannelListsNavigator.CurrentListLabel.Font = 
                UiScale.ScaleFont(mainForm.m_ExtControlsPanel.m_ChannelListsNavigator.CurrentListLabel.Font, k);

            // Toolbar icon size and height are scaled and truncated, and each toolbar item gets a
            // margin of 3*k on the left and right.
            mainForm.ToolBar.ImageScalingSize = new Size((int)(mainForm.ToolBar.ImageScalingSize.Width * k), (int)(mainForm.ToolBar.ImageScalingSize.Height * k));
            mainForm.ToolBar.Height = (int)(mainForm.ToolBar.Height * k);

            
            Padding p = new Padding((int)(3 * k), 0,(int)(3 * k), 0);
            foreach (ToolStripItem o in mainForm.ToolBar.Items)
            {
                o.Margin = p;
            }

            int delta;
            // The text box height is read before and after the font change, and the panel grows by
            // the difference; e.g. 20 to 27 adds 7. This relies on the text box resizing itself to
            // the new font.
            int height = mainForm.m_QuickUrlPanelControl.QuickUrlTextBox.Height;
            mainForm.m_QuickUrlPanelControl.QuickUrlTextBox.Font = UiScale.ScaleFont(mainForm.m_QuickUrlPanelControl.QuickUrlTextBox.Font, k);
            int height2 = mainForm.m_QuickUrlPanelControl.QuickUrlTextBox.Height;
            delta = (height2 - height);
            mainForm.QuickUrlPanel.Height += delta;

            ResizeControl(mainForm.m_QuickUrlPanelControl.QuickUrlOptionsButton, k);
            ResizeControl(mainForm.m_QuickUrlPanelControl.QuickOpenUrlButton, k);
            


            mainForm.m_ExtControlsPanel.m_ChannelListsNavigator.Height = (int)(mainForm.m_ExtControlsPanel.m_ChannelListsNavigator.Height * k);
            mainForm.m_ExtControlsPanel.m_ChannelListsNavigator.CurrentListLabel.Height = 
                (int)(mainForm.m_ExtControlsPanel.m_ChannelListsNavigator.CurrentListLabel.Height * k);

            ResizeControl(mainForm.m_ExtControlsPanel.m_ChannelListsNavigator.OpenListButton, k);


            // The mute panel gets the track bar's scaled height and the two buttons' combined
            // width. It sits at the right of the sound panel with the change-track button placed
            // right after mute, and the track bar fills the width to its left.
            mainForm.SoundControlPanel.Height = (int)(mainForm.SoundControlPanel.Height * k);
            mainForm.VolumeTrackBar.Height = (int)(mainForm.VolumeTrackBar.Height * k);
            mainForm.MutePanel.Height = mainForm.VolumeTrackBar.Height;

            ResizeControl(mainForm.MuteButton, k);
            ResizeControl(mainForm.ChangeAudioTrackButton, k);

            int w = mainForm.ChangeAudioTrackButton.Width + mainForm.MuteButton.Width;
            mainForm.MutePanel.Width = w;
            mainForm.ChangeAudioTrackButton.Left = mainForm.MuteButton.Width;
            mainForm.MutePanel.Left = mainForm.SoundControlPanel.ClientSize.Width - w;
            mainForm.VolumeTrackBar.Width = mainForm.MutePanel.Left;

            // Navigation buttons scale left, width and height but keep their top. The panel grows
            // by as much as the open-file button did, whose height is read before scaling.
            height = mainForm.NavigationOpenFileButton.Height;
            ResizeControlFixTop(mainForm.NavigationOpenFileButton, k);
            ResizeControlFixTop(mainForm.NavigationPauseButton, k);
            ResizeControlFixTop(mainForm.NavigationStopButton, k);
            ResizeControlFixTop(mainForm.NavigationFirstSectionButton, k);
            ResizeControlFixTop(mainForm.NavigationPrevSectionButton, k);
            ResizeControlFixTop(mainForm.NavigationNextSectionButton, k);
            ResizeControlFixTop(mainForm.NavigationLastSectionButton, k);
            mainForm.NavigationPanel.Height += mainForm.NavigationOpenFileButton.Height - height;

            int pw = 2;

			// The status and equalizer buttons are placed at the top of their container, side by
			// side from the left with a gap of pw (2) pixels.
			ResizeControlFixTop(mainForm.EqualizerskinButton, k);
            mainForm.EqualizerskinButton.Top = 0;

            ResizeControlFixTop(mainForm.NavigationStatusDlgButton, k);
            mainForm.NavigationStatusDlgButton.Top = 0;
            mainForm.NavigationStatusDlgButton.Left = 0;


            mainForm.EqualizerskinButton.Left = mainForm.NavigationStatusDlgButton.Width + pw;


            mainForm.NavigationTimeLabel.Font = UiScale.ScaleFont(mainForm.NavigationTimeLabel.Font, k);
            int labelW = (int)(mainForm.NavigationTimeLabel.Width * k);

            // skinPanel1 is sized to hold the label plus two equalizer-button widths and two gaps,
            // then placed pw pixels from its parent's right edge at the last section button's top.
            // E.g. labelW 60 and button width 24 give 60+48+4 = 112.
            mainForm.skinPanel1.Width = labelW + mainForm.EqualizerskinButton.Width * 2 + pw * 2;
            mainForm.skinPanel1.Left = mainForm.skinPanel1.Parent.ClientSize.Width - mainForm.skinPanel1.Width - pw;
            mainForm.skinPanel1.Top = mainForm.NavigationLastSectionButton.Top;
            mainForm.skinPanel1.Height = (int)(mainForm.skinPanel1.Height * k);

            // The time label occupies the right labelW pixels of skinPanel1, takes the status
            // button's height and aligns its text to the right.
            mainForm.NavigationTimeLabel.Left = mainForm.skinPanel1.Width - labelW;
            mainForm.NavigationTimeLabel.Width = labelW;

            mainForm.NavigationTimeLabel.Top = 0;
            mainForm.NavigationTimeLabel.Height = mainForm.NavigationStatusDlgButton.Height;
            mainForm.NavigationTimeLabel.TextAlign = ContentAlignment.MiddleRight;


            // These fonts are static fields of PanelsSkinParams, so each call rescales them for
            // every user of those fields, not just this form.
            ElmeVex.VideoPanels.PanelsSkinParams.CaptionsFont = UiScale.ScaleFont(ElmeVex.VideoPanels.PanelsSkinParams.CaptionsFont, k);
            ElmeVex.VideoPanels.PanelsSkinParams.DescriptionFont = UiScale.ScaleFont(ElmeVex.VideoPanels.PanelsSkinParams.DescriptionFont, k);
            mainForm.StatusBarPanel.Height = (int)(mainForm.StatusBarPanel.Height * k);

            mainForm.StatusBar_ChannelStatus.ImageStretch = ImageStretchType.OneToOne;

            // Only SkinLabel children are changed. Labels docked with Fill keep their size, which
            // docking controls, but all of them get the scaled font.
            foreach (var o in mainForm.StatusBarPanel.Controls)
            {
                SkinLabel l = o as SkinLabel;

                if (l != null && l.Dock != DockStyle.Fill) l.Size = new Size((int)(l.Width * k), (int)(l.Height * k));
                if (l != null) l.Font = UiScale.ScaleFont(l.Font, k);
            }

            // Rounded 32*k clamped to 1..256; NoSkinImprover replaces this size after calling the
            // base.
            int sz = (int)Math.Round(32 * k);
            if (sz < 1) sz = 1;
            if (sz > 256) sz = 256;
            
            mainForm.ChannelTreeImageList.ImageSize = new Size(sz, sz);
        }

        static void ResizeControl(Control c, double k)
        {
            // Scales position and size, truncating each; e.g. Left 10 and Width 25 at k=1.25 give
            // 12 and 31.
            c.Bounds = new Rectangle((int)(c.Left * k), (int)(c.Top * k), (int)(c.Width * k), (int)(c.Height * k));
        }

        static void ResizeControlFixTop(Control c, double k)
        {
            // Same as ResizeControl but Top stays unchanged, so buttons in one row keep their
            // vertical position.
            c.Bounds = new Rectangle((int)(c.Left * k), c.Top, (int)(c.Width * k), (int)(c.Height * k));
        }

        

        /// <summary>
        /// High-quality compositing, bicubic interpolation, pixel offset and smoothing, applied
        /// before each scaled draw in both picture loaders here and in NoSkinImprover's scaled
        /// copies.
        /// </summary>
        protected static void ApplyMaxQuality(Graphics g)
        {
            g.CompositingQuality = CompositingQuality.HighQuality;
            g.InterpolationMode = InterpolationMode.HighQualityBicubic;
            g.PixelOffsetMode = PixelOffsetMode.HighQuality;
            g.SmoothingMode = SmoothingMode.HighQuality;
        }

        /// <summary>
        /// With the Light colour scheme the picture is drawn inverted, and invWhite selects the
        /// matrix that keeps half the blue; any other scheme draws it unchanged. Sizes below 1
        /// become 1.
        /// </summary>
        public static Bitmap LoadAndResizeBitmap(string img, int newW, int newH, bool invWhite)
        {
            if (newW < 1) newW = 1;
            if (newH < 1) newH = 1;

            if (UIC.Options.ColorScheme == UIC.Options.EColorScheme.Light)
            {
                return LoadInvertAndResizeBitmap(img, newW, newH, invWhite);
            }
            else
            {
                return LoadOriginalAndResizeBitmap(img, newW, newH);
            }
        }

        static Bitmap LoadOriginalAndResizeBitmap(string img, int newW, int newH)
        {
            if (newW < 1) newW = 1;
            if (newH < 1) newH = 1;


            // When the lookup returns null, the bitmap is filled red, so callers still get a
            // picture of the requested size.
            Image pic = HelperFunctions.LoadImageFromResourceID(img);

            Bitmap b = new Bitmap(newW, newH);

            using (Graphics g = Graphics.FromImage(b))
            {
                if (pic != null)
                {
                    ApplyMaxQuality(g);

                    g.DrawImage(pic, 0, 0, newW, newH);
                }
                else
                {
                    g.Clear(Color.Red);
                }
            }

            return b;
        }

        public static Bitmap LoadDialogToolbarBitmap(string img, int newW, int newH)
        {
            // Follows NotMainBaseForm.IsDarkThemeActive rather than the colour scheme option. A
            // dark theme keeps the picture; otherwise it is inverted with the half-blue matrix.
            if (NotMainBaseForm.IsDarkThemeActive)
                return LoadOriginalAndResizeBitmap(img, newW, newH);
            else
                return LoadInvertAndResizeBitmap(img, newW, newH, true);
        }

        /// <summary>
        /// The picture is sz minus IMG_WITH_DELTA on each side and is always inverted whatever the
        /// theme; a result below 1 is clamped to 1 by the loader.
        /// </summary>
        public static void InitToolbarButton(SkinButton b, string img, int sz)
        {
            b.AutoSize = false;
            b.Size = new Size(sz, sz);
            b.Image = LoadInvertAndResizeBitmap(img,
                sz - ProgTVSkinNoSkinImprover.IMG_WITH_DELTA, sz - ProgTVSkinNoSkinImprover.IMG_WITH_DELTA, true);
        }
        public static void InitToolbarLabel(SkinLabel b, string img, int sz)
        {
            b.AutoSize = false;
            b.Size = new Size(sz, sz);
            b.Image = LoadInvertAndResizeBitmap(img,
                sz - ProgTVSkinNoSkinImprover.IMG_WITH_DELTA, sz - ProgTVSkinNoSkinImprover.IMG_WITH_DELTA, true);
        }
        /// <summary>
        /// Unlike the SkinButton and SkinLabel versions, this one follows the dialog theme through
        /// LoadDialogToolbarBitmap instead of always inverting.
        /// </summary>
        public static void InitToolbarButton(ToolStripButton b, string img, int sz)
        {
            b.AutoSize = false;
            b.Size = new Size(sz, sz);
            b.Image = LoadDialogToolbarBitmap(img,
                sz - ProgTVSkinNoSkinImprover.IMG_WITH_DELTA, sz - ProgTVSkinNoSkinImprover.IMG_WITH_DELTA);
        }

        public static Bitmap LoadInvertAndResizeBitmap(string img, int newW, int newH, bool blue)
        {
            if (newW < 1) newW = 1;
            if (newH < 1) newH = 1;

            Image pic = HelperFunctions.LoadImageFromResourceID(img);

            Bitmap b = new Bitmap(newW, newH);
            using (Graphics g = Graphics.FromImage(b))
            {
                if (pic != null)
                {
                    ApplyMaxQuality(g);

                    using (ImageAttributes attributes = new ImageAttributes())
                    {
                        // TileFlipXY mirrors the source past its edges, so bicubic sampling at the
                        // borders reads edge pixels rather than empty ones.
                        attributes.SetWrapMode(WrapMode.TileFlipXY);

                        // The last matrix row adds 1 to each colour, so each channel c becomes 1 -
                        // c while alpha is kept. With blue set, blue becomes 1 - 0.5c instead, so
                        // white turns to (0, 0, 0.5) rather than black, and (0.2, 0.4, 0.6)
                        // becomes (0.8, 0.6, 0.7).
                        if (blue)

                            attributes.SetColorMatrix(
                                new ColorMatrix(new[] 
                        {
                        new[] {-1f, 0, 0, 0f, 0f},
                        new[] {0f , -1f, 0f, 0f, 0f},
                        new[] {0f , 0f, -0.5f, 0f, 0f},

                        new[] {0f, 0f, 0f, 1f, 0f},
                        new[] {1f, 1f, 1f, 0f, 1f}
                    }));

                        else

                        attributes.SetColorMatrix(
                                new ColorMatrix(new[] 
                        {
                        new[] {-1f, 0, 0, 0f, 0f},
                        new[] {0f , -1f, 0f, 0f, 0f},
                        new[] {0f , 0f, -1f, 0f, 0f},

                        new[] {0f, 0f, 0f, 1f, 0f},
                        new[] {1f, 1f, 1f, 0f, 1f}
                    }));

                        Rectangle rect = new Rectangle(0, 0, newW, newH);

                        // The whole source picture, in pixels, is stretched into the requested
                        // rectangle through the chosen matrix.
                        g.DrawImage(pic, rect, 0, 0, pic.Width, pic.Height, GraphicsUnit.Pixel, attributes);


                    }
                }
                else
                {
                    // As in LoadOriginalAndResizeBitmap, a null picture yields a red bitmap of the
                    // requested size.
                    g.Clear(Color.Red);
                }
            }

            return b;
        }
    }
}
