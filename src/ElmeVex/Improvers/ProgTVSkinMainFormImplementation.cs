/*
 * Restyles the main form when no skin is loaded. It takes menu and splitter colors from a
 * generated gradient and writes the shared colors into the static SkinToolStripRenderer fields. It
 * then recolors the panels, track bar, tabs and status bar, and replaces button and tree icons
 * with resource images redrawn at sizes scaled by NoSkinKoof. UpdateChTreeGuiControlIfNeed reads
 * ProgDVBMenuColor, the renderer colors and the image-list size that UpdateAfterLoadSkin sets, so
 * it relies on that method having run first. Hover and leave handlers switch the channel-lists
 * navigator between the splitter color and the mouse-over color.
 */
using System;
using DaldeRix.Skins;
using System.Drawing;
using ElmeVex.OSD2;
using System.Windows.Forms;
using ElmeVex.PEWrapper;

namespace ElmeVex.Improvers
{
    class ProgTVSkinNoSkinImprover : NoSkinImproverBase
    {
        /// <summary>
        /// Pixels taken off each button's width and height so the icon is drawn smaller than its
        /// button. It is static, shared by every Set*Button helper, and recomputed in SetFormLogos
        /// before any of them runs.
        /// </summary>
        internal static int IMG_WITH_DELTA = 3;

        public Color ProgDVBMenuColor;
        public Color SplitterColor;

        public override void UpdateAfterLoadSkin(MainForm mainForm)
        {
            SkinToolStripRenderer.g_bProgTVColorsMode = true;

            // The gradient array needs at least two entries: index 1 becomes the menu color and
            // index 0 the splitter color.
            Color[] colors = ProgSharedRes.WFBackgroudManager.CreateGradientBackgroundColor(0xff); 
            ProgDVBMenuColor = colors[1];
            SplitterColor = colors[0];
            
            // The base call comes after both color fields are set. Any renderer colors it assigns
            // are overwritten by the assignments below.
            base.UpdateAfterLoadSkin(mainForm);

            // Menu and Toolbar
            SkinToolStripRenderer.g_FocusColor = ProgSharedRes.MyColors.FocusedColor;
            SkinToolStripRenderer.g_MenuColor = ProgDVBMenuColor;
            SkinToolStripRenderer.g_BorderColor = ProgSharedRes.MyColors.ThirdColor;
            SkinToolStripRenderer.g_TextColor = ProgSharedRes.MyColors.MainColor;
            SkinToolStripRenderer.g_PressedColor = ProgSharedRes.MyColors.PressedColor;
            SkinToolStripRenderer.g_RadioBoxImage = HelperFunctions.LoadImageFromResourceID("radio_button");
            SkinToolStripRenderer.g_CheckOnImage = HelperFunctions.LoadImageFromResourceID("view_check_checked_enabled");
            SkinToolStripRenderer.g_CheckOffImage = HelperFunctions.LoadImageFromResourceID("view_check_unchecked_enabled");

            mainForm.MainMenu.RenderMode = ToolStripRenderMode.Custom;
            mainForm.MainMenu.BackColor = SkinToolStripRenderer.g_MenuColor;

            // Toolbar
            mainForm.ToolBar.RenderMode = ToolStripRenderMode.Custom;
            mainForm.ToolBar.BackColor = SkinToolStripRenderer.g_MenuColor;
            mainForm.m_QuickUrlPanelControl.BackColor = SkinToolStripRenderer.g_MenuColor;
            mainForm.QuickUrlPanel.BackColor = SkinToolStripRenderer.g_MenuColor;
            mainForm.MutePanel.BackColor = SkinToolStripRenderer.g_MenuColor;

            // Navigation
            mainForm.NavigationPanel.BackColor = SkinToolStripRenderer.g_MenuColor;
            mainForm.NavigationTrackBar.BackColor = SkinToolStripRenderer.g_MenuColor;

            mainForm.NavigationTrackBar.BufferBackgroundColor = ProgSharedRes.MyColors.TsScaleBufferFullness;
            mainForm.NavigationTrackBar.StripBackgroundColor = ProgSharedRes.MyColors.TsScaleBackground;
            mainForm.NavigationTrackBar.ForeColor = Color.Red;
            mainForm.NavigationTrackBar.BorderStyle = BorderStyle.None;

            mainForm.NavigationTrackBar.RecordColor = ProgSharedRes.MyColors.epg_grid_record_mark_color;

            mainForm.NavigationTimeLabel.BorderStyle = BorderStyle.None;
            mainForm.NavigationTimeLabel.ForeColor = ProgSharedRes.MyColors.SecondColor;
            
            // Equalizar
            mainForm.EqualizarPanel.BackColor = SkinToolStripRenderer.g_MenuColor;

            // Tab control
            mainForm.ChannelsTabControl.StyleMode = TabControlStyle.Chrome;
            mainForm.ChannelsTabControl.BackColor = SkinToolStripRenderer.g_MenuColor;
            // Zero padding removes the extra space the tab control would otherwise leave around
            // tab captions.
            mainForm.ChannelsTabControl.Padding = new Point(0, 0);

            // Left panel
            mainForm.m_LeftPanel.BackColor = SkinToolStripRenderer.g_MenuColor;
            mainForm.skinTabPage1.BackColor = SkinToolStripRenderer.g_MenuColor;
            mainForm.m_LeftPanel.BorderStyle = BorderStyle.None;
            mainForm.skinTabPage1.BorderStyle = BorderStyle.None;
            mainForm.skinTabPage1.Padding = new Padding(0, 0, 0, 0);
            mainForm.skinTabPage1.UseVisualStyleBackColor = false;

            mainForm.m_ExtControlsPanel.m_ChannelListsNavigator.CurrentListLabel.ForeColor = SkinToolStripRenderer.g_TextColor;
            mainForm.m_ExtControlsPanel.m_ChannelListsNavigator.CurrentListLabel.BorderStyle = BorderStyle.None;

            // Splitter
            mainForm.skinSpliter1.BackColor = SplitterColor;
            // Gives the navigator its resting color now, without waiting for a real mouse-leave.
            // The handler ignores both arguments, so passing nulls is harmless.
            M_ChannelListsNavigator_MouseLeave(null, null);

            // These handlers, like the call above, act on the form held in MainForm._m rather than
            // on the mainForm parameter.
            MainForm._m.m_ExtControlsPanel.m_ChannelListsNavigator.MouseHover += new System.EventHandler(this.M_ChannelListsNavigator_MouseHover);
            MainForm._m.m_ExtControlsPanel.m_ChannelListsNavigator.MouseLeave += new System.EventHandler(this.M_ChannelListsNavigator_MouseLeave);

            // Status bar
            mainForm.StatusBarPanel.BackColor = SkinToolStripRenderer.g_MenuColor;
            mainForm.StatusBarPanel.ForeColor = SkinToolStripRenderer.g_TextColor;

            SetFormLogos(mainForm);
        }

        private void M_ChannelListsNavigator_MouseLeave(object sender, System.EventArgs e)
        {
            // Restores the resting color, which is the same splitter color used for skinSpliter1.
            MainForm._m.m_ExtControlsPanel.m_ChannelListsNavigator.BackColor = this.SplitterColor;
        }

        private void M_ChannelListsNavigator_MouseHover(object sender, System.EventArgs e)
        {
            // Highlight shown while the pointer hovers over the navigator.
            MainForm._m.m_ExtControlsPanel.m_ChannelListsNavigator.BackColor = ProgSharedRes.MyColors.MouseOverColor;
        }

        private void SetFormLogos(MainForm mainForm)
        {
            // Scales the base delta of 3 and rounds it down to an even number. For example,
            // NoSkinKoof 1.5 gives 4.5, truncated to 4, which stays 4. NoSkinKoof 1.25 gives 3.75,
            // truncated to 3, which then becomes 2.
            IMG_WITH_DELTA = (int)(3 * NoSkinKoof);
            IMG_WITH_DELTA -= IMG_WITH_DELTA % 2;

            // Navigation
            mainForm.NavigationOpenFileButton.Visible = false;

            // Order matters here: Stop takes Pause's old position before Pause moves into the slot
            // of the now-hidden open-file button.
            mainForm.NavigationStopButton.Left = mainForm.NavigationPauseButton.Left;
            mainForm.NavigationPauseButton.Left = mainForm.NavigationOpenFileButton.Left;

            // Pause is treated as a two-state button: the play icon shows when it is checked and
            // the pause icon when it is unchecked.
            SetMuteSkinButton(mainForm.NavigationPauseButton, "control_play", "control_pause");
            SetSkinButton(mainForm.NavigationStopButton, "progdvb_stop");
            
            SetSkinButton(mainForm.NavigationNextSectionButton, "control_next");
            SetSkinButton(mainForm.NavigationPrevSectionButton, "control_prev");
            SetSkinButton(mainForm.NavigationFirstSectionButton, "control_start");
            SetSkinButton(mainForm.NavigationLastSectionButton, "control_end");
            
            // The same image is used for both states, so toggling these buttons does not change
            // how they look.
            SetMuteSkinButton(mainForm.EqualizerskinButton, "equalizer", "equalizer");
            SetMuteSkinButton(mainForm.NavigationStatusDlgButton, "toolbar_now", "toolbar_now");

            // Toolbar
            SetMuteSkinButton(mainForm.MuteButton, "toolbar_mute", "toolbar_mute_off");
            SetSkinButton(mainForm.ChangeAudioTrackButton, "toolbar_menu");

            SetToolStripButton(mainForm.ToolButtonFind, "menu_search");
            SetToolStripButton(mainForm.ToolButtonNexhChannel, "control_play");
            SetToolStripButton(mainForm.ToolButtonPrevChannel, "menu_back");
            SetToolStripButton(mainForm.ToolButtonTeletext, "toolbar_teletext");
            SetToolStripButton(mainForm.ToolButtonSubtitle, "toolbar_subtitles");
            SetToolStripButton(mainForm.ToolButtonSubChannels, "toolbar_video_plus");
            SetToolStripButton(mainForm.ToolButtonFullScreen, "window_fullscreen");
            SetToolStripButton(mainForm.ToolButtonRecord, "control_record");
            SetToolStripButton(mainForm.ToolButtonOptions, "progdvb_options");

            SetSkinButton(mainForm.m_ExtControlsPanel.m_ChannelListsNavigator.OpenListButton, "menu_ind_report");

            SetSkinButton(mainForm.m_QuickUrlPanelControl.QuickUrlOptionsButton, "toolbar_menu");
            SetSkinButton(mainForm.m_QuickUrlPanelControl.QuickOpenUrlButton, "control_play");

            // Folder icons
            int sz = (int)(mainForm.ChannelTreeImageList.ImageSize.Width * NoSkinKoof);
            mainForm.ChannelTreeImageList.ImageSize = new Size(sz, sz);

            // Rebuilds exactly seven entries in a fixed order: folder, two TV entries, two radio
            // entries and two blank bitmaps, all at sz by sz.
            mainForm.ChannelTreeImageList.Images.Clear();
            mainForm.ChannelTreeImageList.Images.Add(LoadAndResizeBitmap("list_folder", sz, sz));
            mainForm.ChannelTreeImageList.Images.Add(LoadAndResizeBitmap("list_tv", sz, sz));
            mainForm.ChannelTreeImageList.Images.Add(LoadAndResizeBitmap("list_tv", sz, sz));
            mainForm.ChannelTreeImageList.Images.Add(LoadAndResizeBitmap("list_radio", sz, sz));
            mainForm.ChannelTreeImageList.Images.Add(LoadAndResizeBitmap("list_radio", sz, sz));
            mainForm.ChannelTreeImageList.Images.Add(new Bitmap(sz, sz));
            mainForm.ChannelTreeImageList.Images.Add(new Bitmap(sz, sz));
        }

        /// <summary>
        /// Unlike the other helpers, the split-button overload also sets SizeToFit, so the item
        /// scales its image to fit.
        /// </summary>
        private void SetToolStripButton(SkinToolStripSplitButton b, string img)
        {
            // Example: a 24 × 24 button with a delta of 4 gets a 20 × 20 image. The button must be
            // larger than IMG_WITH_DELTA in both directions, because a Bitmap cannot be created
            // with a zero or negative size.
            int BUTTON_WIDTH = b.Width - IMG_WITH_DELTA;
            int BUTTON_HEIGHT = b.Height - IMG_WITH_DELTA;

            b.ImageScaling = ToolStripItemImageScaling.SizeToFit;
            b.Image = LoadAndResizeBitmap(img, BUTTON_WIDTH, BUTTON_HEIGHT);
        }

        /// <summary>
        /// Plain tool-strip buttons keep their own ImageScaling setting.
        /// </summary>
        private void SetToolStripButton(SkinToolStripButton b, string img)
        {
            int BUTTON_WIDTH = b.Width - IMG_WITH_DELTA;
            int BUTTON_HEIGHT = b.Height - IMG_WITH_DELTA;

            b.Image = LoadAndResizeBitmap(img, BUTTON_WIDTH, BUTTON_HEIGHT);
        }

        private void SetSkinButton(SkinButton b, string img)
        {
            int BUTTON_WIDTH = b.Width - IMG_WITH_DELTA;
            int BUTTON_HEIGHT = b.Height - IMG_WITH_DELTA;

            b.Image = LoadAndResizeBitmap(img, BUTTON_WIDTH, BUTTON_HEIGHT);
        }

        /// <summary>
        /// CheckedImage takes the first name and UncheckedImage the second, so callers pass the
        /// checked-state image first.
        /// </summary>
        private void SetMuteSkinButton(SkinButton b, string muteon_img, string muteoff_img)
        {
            int BUTTON_WIDTH = b.Width - IMG_WITH_DELTA;
            int BUTTON_HEIGHT = b.Height - IMG_WITH_DELTA;

            b.CheckedImage = LoadAndResizeBitmap(muteon_img, BUTTON_WIDTH, BUTTON_HEIGHT);
            b.UncheckedImage = LoadAndResizeBitmap(muteoff_img, BUTTON_WIDTH, BUTTON_HEIGHT);
        }

        /// <summary>
        /// Returns a new bitmap on every call, drawn by stretching the resource image to exactly
        /// newW by newH. The aspect ratio is not kept.
        /// </summary>
        private static Bitmap LoadAndResizeBitmap(string img, int newW, int newH)
        {
            Image PlayImage = HelperFunctions.LoadImageFromResourceID(img);

            Bitmap resizedImage = new Bitmap(newW, newH);
            using (Graphics drawing = Graphics.FromImage(resizedImage))
            {
                // High-quality compositing with bicubic interpolation smooths the scaled icon
                // edges at the cost of slower drawing.
                drawing.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighQuality;
                drawing.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.Bicubic;
                drawing.DrawImage(PlayImage, 0, 0, newW, newH);
            }
            return resizedImage;
        }

        /// <summary>
        /// Colors the channel tree from the values UpdateAfterLoadSkin stored, then lets the base
        /// class finish. Selected rows in the folder, compact and large styles get the focus color,
        /// and unselected rows get the menu color.
        /// </summary>
        public override void UpdateChTreeGuiControlIfNeed(ChTreeGuiControl p, bool needResize)
        {
            p.BorderStyle = BorderStyle.None;
            p.BackColor = ProgDVBMenuColor;
            p.ForeColor = SkinToolStripRenderer.g_TextColor;
            p.FolderStyle.Selected.BackColor = SkinToolStripRenderer.g_FocusColor;
            p.FolderStyle.Unselected.BackColor = SkinToolStripRenderer.g_MenuColor;

            // The folder icon size follows the image list that SetFormLogos already rescaled, so
            // tree folders match the other tree icons.
            int sz = MainForm._m.ChannelTreeImageList.ImageSize.Width;
            // Collapsed and expanded folders use the same image, so expanding a folder does not
            // change its icon.
            p.FolderStyle.CollapsedImage = LoadAndResizeBitmap("list_folder", sz, sz);
            p.FolderStyle.ExpendedImage = LoadAndResizeBitmap("list_folder", sz, sz);
            p.ChannelCompactStyle.Selected.BackColor = SkinToolStripRenderer.g_FocusColor;
            p.ChannelCompactStyle.Unselected.BackColor = SkinToolStripRenderer.g_MenuColor;
            p.ChannelLargeStyle.Selected.BackColor = SkinToolStripRenderer.g_FocusColor;
            p.ChannelLargeStyle.Unselected.BackColor = SkinToolStripRenderer.g_MenuColor;

            base.UpdateChTreeGuiControlIfNeed(p, needResize);
        }

        public override void UpdateContextMenu(SkinContextMenuStrip menu)
        {
            // The base runs first, so the Custom render mode set afterwards is the value that
            // remains.
            base.UpdateContextMenu(menu);
            menu.RenderMode = ToolStripRenderMode.Custom;
        }
    }
}
