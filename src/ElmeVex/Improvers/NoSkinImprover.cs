/*
 * Extends the base unskinned adjustments. After the base class has scaled layout and fonts by
 * UiScale.NoSkinKoof, it replaces each navigation, sound and quick-URL button picture with a copy
 * scaled by the same factor. It also rebuilds the channel tree image list at 16 pixels times the
 * factor. For the channel tree control, it lets the base scale fonts first, then restyles folder
 * rows.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

using DaldeRix.Skins;
using DaldeRix.Skins.StyleModes.ChannelNodeStyleSettingsBase;

using ElmeVex.PEWrapper;

using IxroTor;
using IxroTor.Tools;

namespace ElmeVex.Improvers
{
    class NoSkinImprover : NoSkinImproverBase
    {
        public override void UpdateAfterLoadSkin(MainForm mainForm)
        {
            // The base call must come first: it scales bounds and fonts and sets the image list to
            // 32 times the factor, and the code below then replaces that size.
            base.UpdateAfterLoadSkin(mainForm);
            
            double k = UiScale.NoSkinKoof;
            #region
            // Each button's pictures are scaled from their current size, while the button bounds
            // were already scaled by the base call.
            ResizeImageSkinButton(mainForm.NavigationPauseButton, k);
            ResizeImageSkinButton(mainForm.NavigationStopButton, k);
            ResizeImageSkinButton(mainForm.NavigationOpenFileButton, k);

            ResizeImageSkinButton(mainForm.NavigationFirstSectionButton, k);
            ResizeImageSkinButton(mainForm.NavigationLastSectionButton, k);
            ResizeImageSkinButton(mainForm.NavigationPrevSectionButton, k);
            ResizeImageSkinButton(mainForm.NavigationNextSectionButton, k);

            ResizeImageSkinButton(mainForm.NavigationStatusDlgButton, k);
            ResizeImageSkinButton(mainForm.EqualizerskinButton, k);


            ResizeImageSkinButton(mainForm.MuteButton, k);
            ResizeImageSkinButton(mainForm.ChangeAudioTrackButton, k);


            ResizeImageSkinButton(mainForm.m_QuickUrlPanelControl.QuickOpenUrlButton, k);
            ResizeImageSkinButton(mainForm.m_QuickUrlPanelControl.QuickUrlOptionsButton, k);
            #endregion


            mainForm.ChannelTreeImageList.Images.Clear();
            // Math.Round rounds halves to even, then the size is clamped to 8..128; e.g. k=1.25
            // gives 20, k=0.25 gives 4 which becomes 8, and k=10 gives 160 which becomes 128.
            int sz = (int)Math.Round(16 * UiScale.NoSkinKoof);
            if (sz < 8) sz = 8;
            if (sz > 128) sz = 128;
            
            mainForm.ChannelTreeImageList.ImageSize = new Size(sz, sz);

            #region

            mainForm.ChannelTreeImageList.Images.Clear();
            mainForm.ChannelTreeImageList.ColorDepth = ColorDepth.Depth32Bit;

            // Images are added only after ImageSize and ColorDepth are set, so they are stored at
            // that size. The order of the Add calls fixes each picture's index, and the grey bin
            // picture fills the last two of the seven slots.
            mainForm.ChannelTreeImageList.Images.Add(LoadAndResizeBitmap("list_folder", sz, sz, false));

            mainForm.ChannelTreeImageList.Images.Add(LoadAndResizeBitmap("progdvb_tv_free", sz, sz, false));
            mainForm.ChannelTreeImageList.Images.Add(LoadAndResizeBitmap("progdvb_tv_red", sz, sz, false));
            mainForm.ChannelTreeImageList.Images.Add(LoadAndResizeBitmap("progdvb_radio_free", sz, sz, false));
            mainForm.ChannelTreeImageList.Images.Add(LoadAndResizeBitmap("progdvb_radio_red", sz, sz, false));
            Bitmap imgBin = LoadAndResizeBitmap("progdvb_list_bin_grey", sz, sz, false);
            mainForm.ChannelTreeImageList.Images.Add(imgBin);
            mainForm.ChannelTreeImageList.Images.Add(imgBin);
            #endregion
        }

        /// <summary>
        /// Each non-null picture is replaced by a copy scaled from its current size, so a second
        /// call on the same button scales it again; the pictures must be Bitmaps for the casts to
        /// succeed.
        /// </summary>
        void ResizeImageSkinButton(SkinButton b, double k)
        {
            if (b.Image != null) b.Image = LoadAndResizeBitmap((Bitmap)b.Image, k);
            if (b.CheckedImage != null) b.CheckedImage = LoadAndResizeBitmap((Bitmap)b.CheckedImage, k);
            if (b.UncheckedImage != null) b.UncheckedImage = LoadAndResizeBitmap((Bitmap)b.UncheckedImage, k);
        }

        static Bitmap LoadAndResizeBitmap(Bitmap sr, double k)
        {
            int newW, newH;


            // Each side is rounded and kept at least 1 pixel; e.g. 24x24 at k=1.5 becomes 36x36,
            // while 24 at k=0.01 rounds to 0 and becomes 1.
            newW = (int)Math.Round(sr.Width * k);
            newH = (int)Math.Round(sr.Height * k);
            if (newW < 1) newW = 1;
            if (newH < 1) newH = 1;

            Bitmap b = new Bitmap(newW, newH);

            using (Graphics g = Graphics.FromImage(b))
            {
                ApplyMaxQuality(g); 
                g.DrawImage(sr, 0, 0, newW, newH);
            }
            return b;
        }

        public override void UpdateChTreeGuiControlIfNeed(ChTreeGuiControl p, bool needResize)
        {
            base.UpdateChTreeGuiControlIfNeed(p, needResize);

            // Runs after the base, which may have scaled fonts; folder rows take the large channel
            // style's back colours and lose any background picture.
            p.FolderStyle.Unselected.BackColor = p.ChannelLargeStyle.Unselected.BackColor;
            p.FolderStyle.Selected.BackColor = p.ChannelLargeStyle.Selected.BackColor;

            p.FolderStyle.Unselected.BackgroundImage = null;
            p.FolderStyle.Selected.BackgroundImage = null;
        }
    }
}
