/*
 * Represents one item tile in a video-on-demand films panel: it keeps the item's layout rectangle
 * and cached logo image, and draws it in one of three styles (ORS channel row, ForYoutube list
 * row, or default grid tile). The owning panel calls OnScroll with the visible range so the tile
 * loads a logo when it scrolls into view and frees it when it leaves, then calls Draw with the
 * same scroll offset. Logo bytes or paths arrive through the node's SmallLogoLoaded event and
 * trigger a repaint when loaded asynchronously. A right-click context menu offers delete, open,
 * description and favorite toggling, with delete confirmed and saved through the item's channel
 * tree.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace ElmeVex.VideoPanels
{
    internal class VodFilmCustomPanel
    {
        /// <summary>
        /// Item whose caption, logo and film info this tile shows; its events are subscribed in the
        /// constructor.
        /// </summary>
        internal VOD.VodNode VodItem;
        /// <summary>
        /// Layout rectangle in scrolled content coordinates (Draw subtracts the scroll offset);
        /// Bottom staying 0 is treated by OnScroll as not yet laid out.
        /// </summary>
        internal int Left, Top, Right, Bottom = 0;

        private VideoPanels.VodFilmsPanel OwnerPanel;
        /// <summary>
        /// Cached logo owned by this tile; it is disposed in Destroy and before each replacement in
        /// OnSmallLogoLoaded.
        /// </summary>
        private Image Image = null;
        /// <summary>
        /// Programme running on the channel when the tile was created, looked up once in ORS style
        /// and drawn beside the caption; it is not refreshed afterwards.
        /// </summary>
        private EPG.Data.EpgEvent _OrsChannelEvent = null;

        /// <summary>
        /// Last visibility computed by OnScroll; Draw and logo loading do nothing while it is
        /// false.
        /// </summary>
        private bool bIsVisible = false;
        private static int bdelta = 4;
        /// <summary>
        /// Static, so the caption line height measured on the first Draw is shared by every tile
        /// for the rest of the run.
        /// </summary>
        private static int text_line_height = -1;

        /// <summary>
        /// Node captured when the context menu is built, so the later Delete click acts on the node
        /// that was present when the menu opened.
        /// </summary>
        private ChList.Node _NodeForRemove = null;
        /// <summary>
        /// Position in the list; its parity picks the alternating background brush in ORS style.
        /// </summary>
        private int _Index;

        internal VodFilmCustomPanel(VOD.VodNode f, VodFilmsPanel p, int index)
        {
            _Index = index;
            VodItem = f;
            OwnerPanel = p;
            VodItem.SmallLogoLoaded += OnSmallLogoLoaded;
            VodItem.Updated += ShortDescriptionLoaded;
            // Only ORS rows of channel nodes get an EPG event; the lookup uses the current UTC
            // time, so a tile built at 12:05 shows whichever event covers 12:05.
            if (p.Style == VideoPanels.VodFilmsPanel.EStyle.ORS)
            {
                var vf = f.Item as VOD.VodSources.VodChListFilm;
                if (vf != null && vf._Node.Type == ChList.Node.EType.CHANNEL)
                {

                    var ch = vf._Node.Channel;
                    var ec = EPG.EpgInstance.MainStorage.FindGlobal(ch.m_ID);
                    if (ec != null)
                    {
                        _OrsChannelEvent = ec.Events.FindEventForTime(DateTime.UtcNow);

                    }

                }
            }
        }

        /// <summary>
        /// Builds a skinned menu at the mouse position; items are added per available action, and
        /// the menu is shown only when at least one was added.
        /// </summary>
        internal void OnContextMenu(Control parent)
        {
            var pt = Control.MousePosition;

            var mi = new DaldeRix.Skins.SkinContextMenuStrip();
            ElmeVex.Menu.MenuBaseFunctions.UpdateContextMenuStripBeforeOpen(mi);

            var vf = VodItem.Item as VOD.VodSources.VodChListFilm;
            if (vf != null)
            {
                // A channel-list film with no node leaves the method without showing a menu, even
                // if film info exists.
                if (vf._Node == null)
                    return;
                _NodeForRemove = vf._Node;
                var miDelete = ElmeVex.Menu.MenuBaseFunctions.CreateItem("DeleteToolStripMenuItem", "NewDeviceTree_Actions_Remove");
                miDelete.Click += DeleteToolStripMenuItem_Click;
                var l = new System.Windows.Forms.ToolStripItem[] { miDelete };
                mi.Items.AddRange(l);
                ElmeVex.Menu.MenuBaseFunctions.AddSubItems(null, l);
            }

            // Open, description and favorite entries appear only when the item already has film
            // info loaded.
            var fi = VodItem.FilmInfo_Get();
            if (fi != null)
            {
                var miOpen = ElmeVex.Menu.MenuBaseFunctions.CreateItemCPC("OpenChannel", "OpenChannel");
                miOpen.Click += OpenItem_Click;
                var miShortDescription = ElmeVex.Menu.MenuBaseFunctions.CreateItemCPC("GridDescription", "GridDescription");
                miShortDescription.Click += DescriptionChannelItem_Click;
                var miFavorite = ElmeVex.Menu.MenuBaseFunctions.CreateItemCPC("Favorite", "Favorite");
                miFavorite.Click += Favorite_Click;
                var l = new System.Windows.Forms.ToolStripItem[] { miOpen, miShortDescription, miFavorite };
                mi.Items.AddRange(l);
                ElmeVex.Menu.MenuBaseFunctions.AddSubItems(null, l);
            }

            if (mi.Items.Count > 0)
                mi.Show(pt.X, pt.Y);
        }
        /// <summary>
        /// Toggles membership of this item in the shared favorites list, then invalidates the grid
        /// so the favorite icon drawn in ForYoutube style updates.
        /// </summary>
        private void Favorite_Click(object sender, EventArgs e)
        {
            var vf2 = UIC.RightSide.UicVOD.UicVodManager._m.VodProcessor.GetVodFavoritesList();
            if (vf2.Contains(VodItem))
            {
                vf2.Remove(VodItem);

            }
            else
            {
                vf2.Add(VodItem);
            }
            OwnerPanel.GridInvalidate();
        }

        /// <summary>
        /// Same open request as OpenItem_Click except the final flag is true.
        /// </summary>
        private void DescriptionChannelItem_Click(object sender, EventArgs e)
        {
            OwnerPanel.OnOpenItem(this, UIC.RightSide.UicVOD.UicVodManager.EOpenMode.Open, true);
        }

        private void OpenItem_Click(object sender, EventArgs e)
        {
            OwnerPanel.OnOpenItem(this, UIC.RightSide.UicVOD.UicVodManager.EOpenMode.Open, false);
        }
        /// <summary>
        /// The confirmation defaults to the second button (No); answering No leaves the tree
        /// untouched.
        /// </summary>
        private void DeleteToolStripMenuItem_Click(object sender, EventArgs e)
        {

            if (MessageBox.Show(ChannelListsNavigator.m_MainForm, ElmeVex.PLoc.P.GetString("DoYouWishToDeleteFileOnDiskAlso"), CPC.Loc.g.GetString("Caption_Confirmation")
                            , MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
            {
                // Stays true unless the local-files sync handler clears it through its out
                // parameter, in which case no tree deletion, save or refresh happens.
                var doDescription = true;
                var chn = _NodeForRemove.ParentChannelTree;
                if (_NodeForRemove.Type == ChList.Node.EType.CHANNEL && Providers.Devices.NetProviders.IsLocalFilesDevice(_NodeForRemove.Channel.m_ID.m_DevID))
                {
                    // Channels on the local-files device are first passed to the file sync
                    // handler, which decides through doDescription whether tree removal should
                    // follow.
                    Providers.LocalFiles.FileSyncModifier.OnDelete(_NodeForRemove.Channel, out doDescription);
                }


                if (doDescription)
                {
                    var list = new List<ChList.Node>();
                    list.Add(_NodeForRemove);
                    // The customization flag selects between showing the delete-from-base checkbox
                    // and removing only from the tree; the tree is then saved and a VOD refresh is
                    // requested.
                    chn.DeleteSelectedOrList(list, Customization._m.GetFlag(Customization.EFlags.DeleteDoDeleteChannelsFromBase, false) ? ChList.ChannelTree.EDeleteChannelsMode.SHOW_DELETE_CHECKBOX : ChList.ChannelTree.EDeleteChannelsMode.DELETE_FROM_TREE);
                    chn.Save();
                    UIC.RightSide.UicVOD.UicVodManager._m.VodProcessor.RefreshRequest();
                }
            }
        }
        /// <summary>
        /// An update carrying exactly the film-info flag is ignored; any other update that includes
        /// the image flag asks the node for its small logo.
        /// </summary>
        private void ShortDescriptionLoaded(VOD.VodNode vn, VOD.VodBaseItem.EPresentFlags updatedflags)
        {
            if (updatedflags == VOD.VodBaseItem.EPresentFlags.HasFilmInfo) { }
            else if ((updatedflags & VOD.VodBaseItem.EPresentFlags.HasImageOfRequiredSource) != 0)
            {

                VodItem.RequestSmallLogo();
            }
        }
        /// <summary>
        /// t and b are the visible content range; only a change in visibility does work, so
        /// repeated scroll events for a tile that stays visible cost one comparison.
        /// </summary>
        internal void OnScroll(int t, int b, List<VOD.VodNode> nodesForUpdate)
        {
            if (Bottom == 0)
                return;
            // Half-open overlap test: a tile with Top=100 and Bottom=200 is visible for t=150,
            // b=400, but hidden for t=200 because 200 < 200 fails.
            var isVisible = (t < Bottom && Top < b); ;
            if (isVisible != bIsVisible)
            {
                bIsVisible = isVisible;


                if (bIsVisible)
                {
                    // Placeholder nodes for future films are handed back to the caller for
                    // updating, and no logo is requested or placeholder image set.
                    if (VodItem.IsFakeNodeForFutureFilm) {
                        nodesForUpdate.Add(VodItem);
                        return;
                    }
                    if ((VodItem.Item.PresentFlags & VOD.VodBaseItem.EPresentFlags.HasImageOfRequiredSource) != 0)
                    {
                        if (Image == null)
                            VodItem.RequestSmallLogo();


                    }
                    // Until the logo is loaded a stock folder or TV icon is shown, chosen by
                    // whether the node has children.
                    if (VodItem.SmallLogoDataState != VOD.VodNode.EDataState.LOADED)
                    {
                        if (VodItem.Childs != null)
                            Image = ElmeVex.OSD2.HelperFunctions.LoadGuiImageFromResourceID("list_folder");
                        else
                        {
                            Image = ElmeVex.OSD2.HelperFunctions.LoadGuiImageFromResourceID("list_tv");
                        }
                    }
                }
                else
                {
                    // Leaving the view frees the cached image; the next visible transition
                    // requests or substitutes it again.
                    Destroy();
                }

            }
        }
        public string Caption => VodItem.GetCaption();

        /// <summary>
        /// Handles logo delivery as raw bytes or as a file name or marker; any previous image is
        /// disposed first, and nothing new is loaded unless the tile is visible.
        /// </summary>
        private void OnSmallLogoLoaded(bool error, string fname, bool async, byte[] readyImage)
        {
            if (Image != null)
            {
                Image.Dispose();
                Image = null;
            }

            if (bIsVisible)
            {
                try
                {
                    if (readyImage != null)
                    {
                        using (var stream = new MemoryStream(readyImage))
                        {
                            // The decoded image is copied into a new Bitmap so it no longer
                            // depends on the stream that is disposed right after.
                            using (var loaded = Image.FromStream(stream))
                                Image = new Bitmap(loaded);
                        }


                    }
                    else
                    if (!error && !string.IsNullOrEmpty(fname))
                    {
                        // Marker names select stock icons: ":f" the folder icon, ":b" the back
                        // icon; ":v" loads nothing, and any other name is read as an image file.
                        if (fname == ":f")
                        {//folder in case missing downloading icon 
                            var f = VodItem.Item as VOD.VodSources.VodChListFolder;
                            if (f != null)
                            {
                                var fileName = ChList.ChannelList._m._FoldersLogosManager.GetNameOrUrl(f.GetCaption());
                                if (fileName != null) { }
                            }
                            Image = ElmeVex.OSD2.HelperFunctions.LoadGuiImageFromResourceID("list_folder");

                        }
                        else if (fname == ":b")
                            Image = ElmeVex.OSD2.HelperFunctions.LoadGuiImageFromResourceID("menu_back");
                        else if (fname != ":v")
                            Image = Image.FromFile(fname);

                    }
                    // Any path that ends without an image, including ":v", an error flag or an
                    // empty name, marks the node ERROR_LOADING and falls back to the TV icon.
                    if (Image == null)
                    {
                        VodItem.SmallLogoDataState = VOD.VodNode.EDataState.ERROR_LOADING;
                        Image = ElmeVex.OSD2.HelperFunctions.LoadGuiImageFromResourceID("list_tv");
                    }
                    // Synchronous deliveries are drawn by the paint already in progress, so only
                    // async ones ask the owner to repaint this tile.
                    if (async)
                        OwnerPanel.RepaintFilmPanel(this);
                }
                catch
                {
                    // On an exception the image may stay null; DrawImageInCenter then paints a
                    // dark red box because of the ERROR_LOADING state.
                    VodItem.SmallLogoDataState = VOD.VodNode.EDataState.ERROR_LOADING;
                }
            }
        }

        internal void Destroy()
        {
            if (Image != null)
                Image.Dispose();
            Image = null;
        }

        internal void Draw(bool selected, int scroll, Graphics gr)
        {
            if (!bIsVisible)
                return;

            // Inner rectangle, inset by one pixel on each side and shifted up by the scroll offset
            // into control coordinates.
            var br = Rectangle.FromLTRB(Left + 1, Top + 1 - scroll, Right - 1, Bottom - scroll - 1);
            if (OwnerPanel.Style == VideoPanels.VodFilmsPanel.EStyle.ORS)
            {
                // Odd indexes use FilmBackBrush and even ones FilmBackBrush2, giving striped rows;
                // other styles fill only the selected tile.
                gr.FillRectangle(selected ? OwnerPanel.SelectedFilmBackBrush : (_Index % 2 == 1 ? OwnerPanel.FilmBackBrush : OwnerPanel.FilmBackBrush2), br);
            }
            else
                if (selected)
                gr.FillRectangle(OwnerPanel.SelectedFilmBackBrush, br);
            gr.DrawRectangle(OwnerPanel.FilmBorderPan, br);

            if (text_line_height < 0)
                text_line_height = (int)gr.MeasureString("W", OwnerPanel.CaptionFont).Height + 1;

            if (OwnerPanel.Style == VideoPanels.VodFilmsPanel.EStyle.ORS)
            {
                var vf = VodItem.Item as VOD.VodSources.VodChListFilm;
                var isOrsTvChannel = false;
                if (vf != null && vf._Node != null)
                {
                    isOrsTvChannel = vf._Node.Type == ChList.Node.EType.CHANNEL && Providers.Devices.NetProviders.IsLocalFilesDevice(vf._Node.Channel.m_ID.m_DevID);
                }


                // Caption column is a third of the row but at least 200, then capped by the row
                // minus padding and by the width of fifteen W glyphs; for a 900-wide row this is
                // 300 unless fifteen Ws measure narrower.
                var captionW = Math.Max(200, br.Width / 3);
                captionW = Math.Min(captionW, br.Width - bdelta * 2);
                var ref_size = gr.MeasureString("WWWWWWWWWWWWWWW", OwnerPanel.CaptionFont);
                captionW = Math.Min(captionW, (int)ref_size.Width);
                var ftop = br.Top + bdelta;
                var txtBrush = selected ? OwnerPanel.SelectedCaptionBrush : OwnerPanel.CaptionBrush;

                // Local-files channel rows give the caption the full width and draw it without
                // wrapping.
                if (isOrsTvChannel)
                    captionW = (br.Width - bdelta * 2);

                var rt = new Rectangle(br.Left + bdelta, br.Top + bdelta, captionW, br.Height - bdelta * 2);

                if (isOrsTvChannel)
                {

                    var format = new StringFormat();
                    format.FormatFlags |= StringFormatFlags.NoWrap;

                    gr.DrawString(Caption, OwnerPanel.CaptionFont, txtBrush, rt, format);

                }
                else
                    gr.DrawString(Caption, OwnerPanel.CaptionFont, txtBrush, rt);

                //draw channel program
                var more_width = br.Width - captionW - bdelta * 2;
                var ors_ep_width = -1;
                var ors_separator_left = -1;

                if (more_width >= ors_ep_width && _OrsChannelEvent != null)
                {

                    // Start and end times share a column measured from start, four Ws and end; the
                    // start goes in the left half, the end in the right half.
                    var ors_times_left = br.Left + bdelta + captionW;
                    var stime = _OrsChannelEvent.UtcTimeAsDT.ToLocalTime().ToShortTimeString();
                    var etime = _OrsChannelEvent.UtcEndTimeAsDT.ToLocalTime().ToShortTimeString();
                    if (ors_ep_width < 0)
                    {
                        ors_ep_width = (int)gr.MeasureString(stime + "WWWW" + etime, OwnerPanel.CaptionFont).Width;
                    }
                    rt = new Rectangle(ors_times_left, ftop, ors_ep_width / 2, br.Height - bdelta * 2);
                    gr.DrawString(stime, OwnerPanel.CaptionFont, txtBrush, rt);
                    if (ors_separator_left < 0)
                    {
                        var size_s1 = gr.MeasureString(stime, OwnerPanel.CaptionFont);
                        var size_s2 = gr.MeasureString("-", OwnerPanel.CaptionFont);
                        // Centres the dash in the gap after the start text: with times_left 300,
                        // start width 40, half column 80 and dash width 6, it lands at
                        // 300+40+(80-40-6)/2 = 357.
                        ors_separator_left = ors_times_left + (int)size_s1.Width + (ors_ep_width / 2 - (int)size_s1.Width - (int)size_s2.Width) / 2;

                    }
                    rt = new Rectangle(ors_separator_left, ftop, 100, br.Height - bdelta * 2);
                    gr.DrawString("-", OwnerPanel.CaptionFont, txtBrush, rt);
                    ors_times_left += ors_ep_width / 2;
                    rt = new Rectangle(ors_times_left, ftop, ors_ep_width / 2, br.Height - bdelta * 2);
                    gr.DrawString(etime, OwnerPanel.CaptionFont, txtBrush, rt);
                    var cap = _OrsChannelEvent.GetDefaultCaption(EPG.EpgInstance.MainStorage.MainBaseDefaultLanguage);
                    // Event title fills whatever is left of the row to the right of the caption
                    // and time columns.
                    rt = new Rectangle(br.Left + bdelta + captionW + ors_ep_width, ftop, more_width - ors_ep_width, br.Height - bdelta * 2);
                    gr.DrawString(cap, OwnerPanel.CaptionFont, txtBrush, rt);

                }

            }
            else if (OwnerPanel.Style == VideoPanels.VodFilmsPanel.EStyle.ForYoutube)
            {

                // Image area is 4:3 of the row height, so a 90-high row reserves 120 pixels on the
                // left.
                var img_width = br.Height * 4 / 3;
                var img_rect = Rectangle.FromLTRB(br.Left + bdelta, br.Top + bdelta, br.Left + img_width - bdelta, br.Bottom - bdelta);

                DrawImageInCenter(img_rect, gr);
                //draw caption and year
                var format = StringFormat.GenericDefault;
                format.Alignment = StringAlignment.Near;
                var recttext = Rectangle.FromLTRB(br.Left + img_width, br.Top + bdelta, br.Right - bdelta, br.Bottom - bdelta);

                gr.DrawString(Caption, OwnerPanel.RootCaptionFont, OwnerPanel.CaptionBrush, recttext, format);
                VOD.FilmInfo fi = VodItem.FilmInfo_Get();
                if (fi != null && !string.IsNullOrEmpty(fi.Year))
                {

                    format = StringFormat.GenericDefault;
                    format.Alignment = StringAlignment.Far;
                    // Year is right-aligned in a one-line band at the bottom of the text area,
                    // using the shared line height.
                    var recttext2 = Rectangle.FromLTRB(br.Left + img_width, br.Bottom - bdelta - text_line_height, br.Right - bdelta, br.Bottom - bdelta);
                    gr.DrawString(fi.Year.ToString(), OwnerPanel.RootCaptionFont, OwnerPanel.YearBrush, recttext2, format);
                }
                //define if item added to favorites, and show the icon
                var vflist = UIC.RightSide.UicVOD.UicVodManager._m.VodProcessor.GetVodFavoritesList();
                if (vflist != null && vflist.Contains(VodItem))
                {
                    using (var image = OSD2.HelperFunctions.LoadGuiImageFromResourceID("list_favorite"))
                    {
                        // Favorite icon is a square one sixth of the row height, pinned to the
                        // top-right corner inside the padding.
                        var size = br.Height / 6;
                        var w = size;
                        var img_favor_rect = Rectangle.FromLTRB(br.Right - bdelta - w, br.Top + bdelta, br.Right - bdelta, br.Top + bdelta + size);
                        gr.DrawImage(image, img_favor_rect);
                    }
                }

            }
            else
            {
                var format = StringFormat.GenericDefault;
                format.Alignment = StringAlignment.Center;
                // Default tile reserves two caption lines at the bottom, centred, and the image
                // fills the space above them.
                var recttext = Rectangle.FromLTRB(br.Left + bdelta, br.Bottom - bdelta - text_line_height * 2, br.Right - bdelta, br.Bottom - bdelta);
                gr.DrawString(Caption, OwnerPanel.RootCaptionFont, OwnerPanel.CaptionBrush, recttext, format);
                var img_rect = Rectangle.FromLTRB(br.Left + bdelta, br.Top + bdelta, br.Right - bdelta, recttext.Top - bdelta);
                DrawImageInCenter(img_rect, gr);


            }
        }

        /// <summary>
        /// Draws the logo scaled to fit inside img_rect with its aspect ratio kept and centred;
        /// without an image it fills the area dark red after a load error, otherwise gray.
        /// </summary>
        private void DrawImageInCenter(Rectangle img_rect, Graphics gr)
        {
            if (Image == null)
            {
                gr.FillRectangle(VodItem.SmallLogoDataState == VOD.VodNode.EDataState.ERROR_LOADING ? Brushes.DarkRed : Brushes.Gray, img_rect);
                return;
            }

            var wi = (double)Image.Width;
            var he = (double)Image.Height;

            var fit_height = (double)img_rect.Height;
            // Tries full height first and falls back to full width: a 200x100 image in a 120x90
            // box gives fit_width 180, too wide, so it becomes 120x60 with 15-pixel margins top
            // and bottom.
            var fit_width = img_rect.Height * wi / he;
            if (fit_width > img_rect.Width)
            {
                fit_width = img_rect.Width;
                fit_height = img_rect.Width * he / wi;
            }
            var deltw = (int)((img_rect.Width - fit_width) / 2);
            var deltt = (int)((img_rect.Height - fit_height) / 2);
            // Margins are trimmed equally from both sides, so the logo stays centred.
            var logo_rect = Rectangle.FromLTRB(img_rect.Left + deltw, img_rect.Top + deltt, img_rect.Right - deltw, img_rect.Bottom - deltt);
            gr.DrawImage(Image, logo_rect);
        }
    }
}
