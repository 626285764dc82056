/*
 * Builds the on-demand page: a top bar with back button, folder caption and source picker, the
 * film grid, and a hidden details panel on the right. After construction, Start connects the
 * selected source through UicVodManager and shows what the shared processor already holds.
 * Processor callbacks and image arrivals go through UI, which moves them onto the UI thread and
 * drops them once OnClosing has set _bClosed. The details panel tracks one node in _DetailsNode;
 * its cover image is owned here and disposed whenever it is replaced or the page closes.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using VOD;
using UIC.RightSide.UicVOD;

namespace ElmeVex.VideoPanels
{
    /// <summary>
    /// Content of the on-demand tab: a bar (back, folder caption, source), the film grid and a
    /// film details panel on the right. Driven by the shared VodProcessor of UicVodManager;
    /// processor callbacks may come from other threads.
    /// </summary>
    public class VodMainPage : DaldeRix.Skins.SkinUserControl, VodProcessor.IVodProcessorUIOwner, IVodeBaseItemImageReceiver
    {
        internal VodPage VodPage;
        List<IVodSource> _Sources;
        VodFilmsPanel _Films;
        Label _Caption;
        ComboBox _SourceBox;
        Panel _Details;
        PictureBox _Cover;
        Label _DetCaption;
        TextBox _DetText;
        /// <summary>
        /// The node shown in the details panel; null exactly when the panel is hidden, and the Play
        /// button and async image updates act only while it is set.
        /// </summary>
        VodNode _DetailsNode = null;
        /// <summary>
        /// Set once by OnClosing; UI checks it both before queuing and when the queued action runs.
        /// </summary>
        bool _bClosed = false;

        internal VodMainPage(VodPage page, List<IVodSource> sources)
        {
            VodPage = page;
            _Sources = sources;
            BackColor = PanelsSkinParams.BackColor;
            ForeColor = PanelsSkinParams.ForeColor;
            // Base size unit for the layout, scaled and truncated: a factor of 1.5 gives h = 45,
            // so the back button is 135 wide, the source box 360 and the details panel 495.
            int h = (int)(30 * IxroTor.Tools.UiScale.NoSkinKoof);

            _Films = new VodFilmsPanel(this) { Dock = DockStyle.Fill };
            _Films.MouseWheel += (s, e) => _Films.MyMouseWheel(e.Delta);

            var top = new Panel { Dock = DockStyle.Top, Height = h };
            _Caption = new Label { Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleLeft, Font = PanelsSkinParams.CaptionsFont };
            var back = new Button { Dock = DockStyle.Left, Width = h * 3, Text = CPC.Loc.g.GetString("Back") };
            back.Click += (s, e) => { if (UicVodManager._m != null) UicVodManager._m.DoBack(); };
            // The picker is shown only when there is more than one source to choose from.
            _SourceBox = new ComboBox { Dock = DockStyle.Right, Width = h * 8, DropDownStyle = ComboBoxStyle.DropDownList, Visible = sources.Count > 1 };
            foreach (var s in sources)
                _SourceBox.Items.Add(s.IVodSource_GetCaption());
            // Requires at least one source; the index is set before the handler is attached, so
            // construction does not trigger a Connect.
            _SourceBox.SelectedIndex = 0;
            _SourceBox.SelectedIndexChanged += (s, e) => Connect(_Sources[_SourceBox.SelectedIndex], true);
            top.Controls.Add(_Caption);
            top.Controls.Add(back);
            top.Controls.Add(_SourceBox);

            _Details = new Panel { Dock = DockStyle.Right, Width = h * 11, Visible = false, Padding = new Padding(4) };
            _Cover = new PictureBox { Dock = DockStyle.Top, Height = h * 8, SizeMode = PictureBoxSizeMode.Zoom, BackColor = Color.Gray };
            _DetCaption = new Label { Dock = DockStyle.Top, Height = h * 2, Font = PanelsSkinParams.CaptionsFont };
            _DetText = new TextBox { Dock = DockStyle.Fill, Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Vertical };
            // Right-to-left flow puts the first added button, Close, at the far right.
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = h + 8, FlowDirection = FlowDirection.RightToLeft };
            var close = new Button { Width = h * 3, Height = h, Text = CPC.Loc.g.GetString("Close") };
            close.Click += (s, e) => ShowDetailsPanel(false, null);
            var play = new Button { Width = h * 3, Height = h, Text = CPC.Loc.g.GetString("Play") };
            play.Click += (s, e) => { if (_DetailsNode != null) Open(_DetailsNode); };
            buttons.Controls.Add(close);
            buttons.Controls.Add(play);
            // The Fill text box is added first so it takes only the space left after the cover,
            // caption and buttons dock.
            _Details.Controls.Add(_DetText);
            _Details.Controls.Add(_DetCaption);
            _Details.Controls.Add(_Cover);
            _Details.Controls.Add(buttons);

            // Docking is laid out from the last added control back, so the top bar spans the full
            // width, the details panel takes the right edge below it and the grid fills the rest.
            Controls.Add(_Films);
            Controls.Add(_Details);
            Controls.Add(top);
        }

        internal bool Start()
        {
            // No previous source is in use yet, so the processor is started without stopping it
            // first.
            Connect(_Sources[_SourceBox.SelectedIndex], false);
            _Films.Select();
            return true;
        }

        void Connect(IVodSource source, bool reconnect)
        {
            if (reconnect)
                UicVodManager.StopUsing();
            UicVodManager.StartUsing(this, source);
            // A source already open in the processor is not asked again, so what it holds is shown now.
            ShowList();
        }

        internal void OnClosing()
        {
            // Set before stopping so callbacks already queued by the processor are skipped.
            _bClosed = true;
            UicVodManager.StopUsing();
            _Films.OnClosing();
            // Releases the cover image held by the picture box.
            SetCover(null);
        }

        /// <summary>A folder opens; a film opens too, unless the details panel is shown: then a first click shows its details.</summary>
        internal void OnFilmClick(VodNode node, bool resend)
        {
            _Films.Select();
            // With the details panel open, a first click on a film shows its details; resend skips
            // this and opens it.
            if (_Details.Visible && !resend && node.Item is VodFilm)
                ShowDetailsPanel(true, node);
            else
                Open(node);
        }

        void Open(VodNode node)
        {
            if (UicVodManager._m == null)
                return;
            // A channel of the channel list is switched to as a channel.
            var ch = node.Item as VOD.VodSources.VodChListFilm;
            // A channel-list item is played as a channel in on-demand mode instead of going
            // through the catalogue's item handling.
            if (ch != null && ch._Node != null && ch._Node.Type == ChList.Node.EType.Channel)
                CPC.Engines.Main.SetCurrentChannel(new CPC.Engines.SetChannelParams(ch._Node, false) { bForceVodMode = true });
            else
                UicVodManager._m.OnItemClick(node, UicVodManager.EOpenMode.Open);
        }

        internal void ShowDetailsPanel(bool show, VodNode node)
        {
            _DetailsNode = show ? node : null;
            _Details.Visible = _DetailsNode != null;
            // Clears the previous film's cover before asking for the new one, so a stale image is
            // never shown.
            SetCover(null);
            if (_DetailsNode == null)
                return;
            UpdateDetails();
            // Returns a file path when the cover is ready; on RESULT_WAITING the picture arrives
            // later through OnAsyncImageUpdate with this page as receiver.
            string f = VodLogos.GetOrRequestImage2(node.Item == null ? null : node.Item.GetBigCoverUrl(), false, node, this);
            if (f != VodLogos.RESULT_WAITING && f != VodLogos.RESULT_ERROR)
                SetCover(f);
            // Only missing descriptions are requested; the reply comes back through
            // IVodProcessorOwner_FileDetailsReceived, which refreshes the text if this node is
            // still shown.
            if (node.FilmInfo_Get() != null && !node.IsReadyDescription && UicVodManager._m != null)
                UicVodManager._m.VodProcessor.RequestDetails(node, ERequestDetailsTag.ForInfoView, TimeSpan.Zero);
        }

        void UpdateDetails()
        {
            var fi = _DetailsNode.FilmInfo_Get();
            _DetCaption.Text = _DetailsNode.GetCaption();
            // Additional info, a blank line, then the longest description, trimmed; a node without
            // film info gives empty text.
            _DetText.Text = fi == null ? "" : (fi.CollectAdditionDescriptionText(null, false, false) + Environment.NewLine + Environment.NewLine + fi.GetMaxDescription()).Trim();
        }

        /// <summary>Shows the picture file; null or an unreadable file leaves the blank placeholder.</summary>
        void SetCover(string file)
        {
            var old = _Cover.Image;
            _Cover.Image = null;
            if (old != null)
                old.Dispose();
            if (string.IsNullOrEmpty(file))
                return;
            try
            {
                // Reading the bytes into memory leaves the file itself unlocked; the stream must
                // stay open for as long as the image is used.
                _Cover.Image = Image.FromStream(new MemoryStream(File.ReadAllBytes(file)));
            }
            catch (Exception)
            {
            }
        }

        void ShowList()
        {
            if (UicVodManager._m == null)
                return;
            _Caption.Text = UicVodManager._m.VodProcessor.GetCurrentFolderCaption();
            // An empty search string takes the whole received list.
            _Films.ReceiveList(UicVodManager._m.VodProcessor.SearchInReceivedListOrTakeAll(""));
        }

        void ShowError(string err)
        {
            if (!string.IsNullOrEmpty(err))
                _Caption.Text += " - " + err;
        }

        /// <summary>Runs a on the UI thread, not after the page closed.</summary>
        void UI(Action a)
        {
            if (_bClosed || IsDisposed)
                return;
            if (InvokeRequired)
                BeginInvoke((MethodInvoker)(() => { if (!_bClosed) a(); }));
            else
                a();
        }

        public void OnAsyncImageUpdate(string fname, bool bError)
        {
            // Failed downloads leave the current cover, and nothing is shown once the details
            // panel is closed.
            UI(() => { if (_DetailsNode != null && !bError) SetCover(fname); });
        }

        #region IVodProcessorUIOwner
        public void IVodProcessorOwner_AfterStarted(string err)
        {
            UI(() => ShowError(err));
        }

        public void IVodProcessorOwner_BeforeNewRequest(bool beforeNewChannels)
        {
            // The wait cursor is set back to default when files or details arrive.
            UI(() => { _Films.BeforeNewRequest(); Cursor = Cursors.WaitCursor; });
        }

        public void IVodProcessorOwner_FilesReceived(FilmsReceiverParams p, bool IsFirst)
        {
            UI(() =>
            {
                Cursor = Cursors.Default;
                ShowList();
                ShowError(p.Error);
            });
        }

        public void IVodProcessorOwner_Progress(string progress)
        {
        }

        /// <summary>A film waiting for its data to open is opened; one with no files to choose from plays its single file.</summary>
        public void IVodProcessorOwner_FileDetailsReceived(VodNode film, Providers.OTTBase.ApiCommandErrorArgs args, ERequestDetailsTag tag)
        {
            UI(() =>
            {
                Cursor = Cursors.Default;
                // Warnings count as success; any other error type is shown in the caption and
                // stops further handling.
                if (args.Type != Providers.OTTBase.ApiCommandErrorArgs.EType.NoError && args.Type != Providers.OTTBase.ApiCommandErrorArgs.EType.Warning)
                {
                    ShowError(args.GetSomeText());
                    return;
                }
                if (film == _DetailsNode)
                    UpdateDetails();
                // For a DoItemChannel request, a film whose data is ready is opened; otherwise its
                // single file is played directly.
                if (tag == ERequestDetailsTag.DoItemChannel && UicVodManager._m != null)
                {
                    if (film.IsDataReady2())
                        Open(film);
                    else if (film.Item is VodFilm)
                        UicVodManager._m.PlaybackVodFilmFile(film, ((VodFilm)film.Item).SingleFile);
                }
            });
        }
        #endregion
    }
}
