/*
 * Shows fourteen UIC options pages as a list on the left and the chosen page filling the rest of
 * the dialog, with OK and Cancel at the bottom. Each page's layout is attached to the content
 * panel only the first time it is shown, then kept and hidden or shown on later switches. OK runs
 * ApplyOptions on every page that has a model context, records whether any page asks for an
 * application restart, saves the AV and DVB engine settings, and closes the dialog.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using ElmeVex.CD.Options;
using UIC.DialogPanels;
using UIC.LeftSide;
using static CPC.Loc;
using static CPC.PlatformDepended;

namespace ElmeVex
{
    /// <summary>
    /// Settings dialog: the UIC options pages in a list, the selected one at the right. OK applies every
    /// page that was opened.
    /// </summary>
    public class ProgDVBOptionsForm : IxroTor.NotMainBaseForm
    {
        /// <summary>
        /// Set by OK when an applied page reports NeedRestartApp without Error; nothing here clears
        /// it again.
        /// </summary>
        public bool m_bRestartRequest;
        /// <summary>
        /// Filled in step with _List by AddPage, so a list index is also an index into this list.
        /// </summary>
        readonly List<UICWrapperOptionsPage> _Pages = new List<UICWrapperOptionsPage>();
        readonly ListBox _List = new ListBox();
        readonly Panel _Content = new Panel();

        /// <summary>
        /// Both start pages of the enum are the general (user interface) page, the first one.
        /// </summary>
        public ProgDVBOptionsForm(EOptionsPages start_page)
        {
            Name = "ProgDVBOptionsForm";
            Text = g.GetString("UI Options");
            StartPosition = FormStartPosition.CenterParent;
            ShowInTaskbar = false;
            MinimizeBox = false;
            ClientSize = new Size(720, 520);

            AddPage(ELeftSideMode.Options_UI, "Options_UserInterface");
            AddPage(ELeftSideMode.Options_Controls, "Options_Controls");
            AddPage(ELeftSideMode.Options_ChannelList, "Channel list");
            AddPage(ELeftSideMode.Options_Player, "Options_Playback");
            AddPage(ELeftSideMode.Options_Timeshift, "Timeshift");
            AddPage(ELeftSideMode.Options_Record, "Options_Record");
            AddPage(ELeftSideMode.Options_VideoGeo, "Options_Video");
            AddPage(ELeftSideMode.Options_AudioParams, "Options_Audio");
            AddPage(ELeftSideMode.Options_Subtitles, "Subtitles");
            AddPage(ELeftSideMode.Options_ProgDvbGuide, "GuideUrlLabel");
            AddPage(ELeftSideMode.Options_Scanner, "Scanner");
            AddPage(ELeftSideMode.Options_Scheduler, "Scheduler");
            AddPage(ELeftSideMode.Options_ParentControl, "Parent control");
            AddPage(ELeftSideMode.Options_Modules, "Modules");

            // as wide as the form, so the right-anchored buttons keep their place
            var buttons = new Panel { Dock = DockStyle.Bottom, Height = 36, Width = ClientSize.Width };
            var ok = new Button { Text = g.GetString("Button_OK") };
            var cancel = new Button { Text = g.GetString("Button_Cancel"), DialogResult = DialogResult.Cancel };
            cancel.SetBounds(ClientSize.Width - 88, 6, 80, 24);
            ok.SetBounds(ClientSize.Width - 176, 6, 80, 24);
            ok.Anchor = cancel.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            ok.Click += OK_Click;
            buttons.Controls.Add(ok);
            buttons.Controls.Add(cancel);
            AcceptButton = ok;
            CancelButton = cancel;

            _List.Dock = DockStyle.Left;
            _List.Width = 180;
            // Relies on _List and _Pages sharing indexes.
            _List.SelectedIndexChanged += delegate { ShowPage(_Pages[_List.SelectedIndex]); };
            _Content.Dock = DockStyle.Fill;
            // WinForms docks later-added controls first, so the Fill panel goes in first and takes
            // only what the left list and the bottom bar leave.
            Controls.Add(_Content);
            Controls.Add(_List);
            Controls.Add(buttons);
            // This raises SelectedIndexChanged, so the first page is built and shown before the
            // dialog opens.
            _List.SelectedIndex = 0;
            AfterInitializeComponent();
        }

        void AddPage(ELeftSideMode mode, string captionKey)
        {
            var p = new UICWrapperOptionsPage(mode, g.GetString(captionKey));
            _Pages.Add(p);
            _List.Items.Add(p.Caption);
        }

        void ShowPage(UICWrapperOptionsPage p)
        {
            // Attached pages are never removed, so switching back shows the same panel with its
            // edits kept.
            foreach (Control c in _Content.Controls)
                c.Visible = false;
            if (p._MainLayout.Parent == null)
            {
                p._MainLayout.Dock = DockStyle.Fill;
                // The page builds its panel when it gets a parent.
                _Content.Controls.Add(p._MainLayout);
            }
            p._MainLayout.Visible = true;
            p.RefreshSize();
        }

        void OK_Click(object sender, EventArgs e)
        {
            foreach (UICWrapperOptionsPage p in _Pages)
            {
                if (p.ModelContext == null)
                    continue;
                EApplyDialogResult r = p.ModelContext.ApplyOptions();
                // The result is tested as flags, and an Error result never requests a restart.
                if (r != EApplyDialogResult.Error && (r & EApplyDialogResult.NeedRestartApp) != 0)
                    m_bRestartRequest = true;
            }
            // the scanner and subtitles models change engine settings that none of these pages writes
            CPC.Engines.Settings.EnginesSettings.AV.Save();
            // These saves run even if a page returned Error, and the dialog still closes with OK.
            CPC.Engines.Settings.EnginesSettings.DVBEngine.Save();
            DialogResult = DialogResult.OK;
        }
    }
}
