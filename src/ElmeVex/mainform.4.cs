/*
 * Handles the main window's menu, keyboard and navigation events, and assigns the main menu's
 * shortcut keys. Most channel handlers follow one pattern: they get the source tree that is active
 * through GetCurrentTree, do nothing if it returns null, and otherwise pass the work to that
 * tree's SourceTree or history. Visibility toggles change a configuration flag or a form-manager
 * flag first and then apply it to the UI. Help commands open a path or URL through the shell, and
 * failures are caught so that no exception reaches the caller.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Media;
using System.Windows.Forms;

namespace ElmeVex
{
    using DaldeRix.Skins;
    using EngineApiWrapper.ProgTypes;
    using EngineApiWrapper;
    using MeldaTraClassLibrary;
    using Net.ElmeVex4.Api;

    public partial class MainForm : FittedForm, IMainFormApi
    {
        #region Events

        void OnKeyPress(object sender, KeyPressEventArgs e)
        {
            // Escape returns at once, so it never moves focus to the quick URL box.
            if (e.KeyChar == (char)27)
            // escape
            {
                return;
            }
            // Space and all characters above it move focus to the quick URL box, so the user can
            // start typing an address from anywhere in the form. Control characters below 32 other
            // than escape are ignored.
            if (e.KeyChar >= (char)32)
            // printable character
            {
                m_QuickUrlPanelControl.MySetFocus();
            }
        }

        void OnQuickLinkClick(object sender, EventArgs e)
        {
            // The configuration flag is the source of truth, and the panel's visibility is copied
            // from it after the flag is flipped.
            m_Helper.m_MFConfig.QuickLineVisible = !m_Helper.m_MFConfig.QuickLineVisible;
            QuickUrlPanel.Visible = m_Helper.m_MFConfig.QuickLineVisible;
            if (QuickUrlPanel.Visible)
            {
                // Select puts the caret in the text box at once when the panel opens.
                m_QuickUrlPanelControl.QuickUrlTextBox.Select();
            }
        }

        // IMainFormApi members

        public void AddChannelList(List<ChannelInfo> list)
        {
            AddMosaicListForm.ShowAddMosaicListForm(this, list);
        }

        void OnYouTubeView(object sender, EventArgs e_)
        {
            // The menu item's Checked state shows the current visibility, so its inverse is the
            // new value. The cast throws if this handler is wired to any other sender type.
            NotModalFormManager.m_bShowYouTubeList = !((SkinToolStripMenuItem)sender).Checked;
            NotModalFormManager.ShowHideYouTubeListForm();
            NotModalFormManager.SetChangedFlag();
        }

        void OnDeleteChannel(object sender, EventArgs e)
        {
            SourceCtrls ctrls = GetCurrentTree();
            if (ctrls == null)
            {
                return;
            }
            // The channel to delete travels in the menu item's Tag, so the item must be built with
            // a CChannel there.
            ctrls.m_SourceTree.DeleteChannel((CChannel)((ToolStripMenuItem)sender).Tag);
        }

        void OnUndeleteChannel(object sender, EventArgs e)
        {
            SourceCtrls ctrls = GetCurrentTree();
            if (ctrls == null)
            {
                return;
            }
            ctrls.m_SourceTree.UndeleteChannel((CChannel)((ToolStripMenuItem)sender).Tag);
        }


        void OnUndelete(object sender, EventArgs e)
        {
            SourceCtrls ctrls = GetCurrentTree();
            if (ctrls == null)
            {
                return;
            }
            // The using block disposes the modal dialog once it closes. Its owner comes from the
            // ActionList interface, not from this form.
            using (var im = new UndeleteChannelsForm(ctrls.m_SourceTree))
            {
                im.ShowDialog(ActionList.m_pInterfaceApi.ActionList_GetDialogParent());
            }
        }

        void OnImportChannels(object sender, EventArgs e)
        {
            ImportChannels.ImportChannelsToTable(this);
        }

        void OnEditIPSourcepDialog(object sender, EventArgs e)
        {
            m_Helper.ShowEditIPSourceDialog();
        }

        void OnShowMosaicPage(MosaicChannels mch, int engine, int mosaicpage)
        {
            m_StatusBarManager.SetMosaicStatus(engine, mosaicpage);
        }

        void OnFindChannel(object sender, EventArgs e)
        {
            // A null sender marks a call made from code rather than from the menu. The follow-up
            // steps run only when ShowFindForm returns true: focus the find window, rebuild the
            // search submenu, redraw the list, and then refresh the streamer and the control
            // states.
            if (m_Helper.ShowFindForm(this, sender == null))
            {
                ChannelSearchForm.FocusInFindWindow(null);
                ((ActionClass)ChannelSearchForm__).CreateMenuItem(channelsearchToolStripMenuItem.DropDownItems,
                                                                 different_sources_Click);
                SearchForm.ReDrawList(this, false);
                ShowStreamerOnSelectedChannel();
                UpdateControlsState();
            }
        }

        Color Col(Color V)
        {
            // Keeps RGB and forces full opacity, so (128, 10, 20, 30) becomes (255, 10, 20, 30).
            return Color.FromArgb(0xff, V.R, V.G, V.B);
        }

        void OnFullScreen(object sender, EventArgs e)
        {
            SetScreenMode(EScreenMode.emFullScreen);
        }

        void OnChangePlaying(object sender, EventArgs e)
        {
            // The selection change is forwarded only while at least one non-modal form is open.
            if (NotModalFormManager._m.OneOrMoreForms)
            {
                NotModalFormManager._m.OnChangeSelectedChannel(Col());
            }
        }

        void OnHistoryBack(object sender, EventArgs e)
        {
            SourceCtrls ctrls = GetCurrentTree();
            if (ctrls == null)
            {
                return;
            }
            // Back returns false when there is nothing to go back to, and the beep is the only
            // feedback.
            if (ctrls.m_SourceTree.m_History.Back() == false)
            {
                System.Media.SystemSounds.Beep.Play();
            }
        }

        void OnHistoryFrwd(object sender, EventArgs e)
        {
            SourceCtrls ctrls = GetCurrentTree();
            if (ctrls == null)
            {
                return;
            }
            if (ctrls.m_SourceTree.m_History.Frwd() == false)
            {
                System.Media.SystemSounds.Beep.Play();
            }
        }

        void onlineManualToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The default path is formatted from the player culture alone.
            string l = string.Format(PapView.htp, SetupDlg.WMPCulture);
            // The invariant culture has an empty Name, so a localized path is tried only for a
            // named culture such as "de-DE". It replaces the default only if that file exists.
            if (!string.IsNullOrEmpty(System.Threading.Thread.CurrentThread.CurrentCulture.Name))
            {
                string lc = string.Format(PapView.htpLc, SetupDlg.WMPCulture, System.Threading.Thread.CurrentThread.CurrentCulture.Name);
                if (File.Exists(lc))
                {
                    l = lc;
                }
            }
            try
            {
                // Any failure to open the manual is reported with a beep instead of an exception.
                System.Diagnostics.Process.Start(l);
            }
            catch
            {
                System.Media.SystemSounds.Beep.Play();
            }
        }

        void _OnlineHelpPDNET_Click(object sender, EventArgs e)
        {
            try
            {
                // Failures here are swallowed without any feedback.
                System.Diagnostics.Process.Start(PapView.ohh);
            }
            catch
            {
                ;
            }
        }

        void _AboutToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            PapView.ShowHelpWindow(Handle);
        }

        #endregion

        void InitializeMainMenu()
        {
            exitToolStripMenuItem.ShortcutKeys = Keys.F4 | Keys.Alt;
            undoToolStripMenuItem.ShortcutKeys = Keys.Z | Keys.Control;
            redoToolStripMenuItem.ShortcutKeys = Keys.Y | Keys.Control;
            copyMMEToolStripMenuItem.ShortcutKeys = Keys.C | Keys.Control;
            cutMMEToolStripMenuItem.ShortcutKeys = Keys.X | Keys.Control;
            pasteMMEToolStripMenuItem.ShortcutKeys = Keys.P | Keys.Control;
            deleteMMEToolStripMenuItem1.ShortcutKeys = Keys.Delete;
            selectAllToolStripMenuItem.ShortcutKeys = Keys.A | Keys.Control;
            findChannelToolStripMenuItem.ShortcutKeys = Keys.F | Keys.Control;
            fineNextToolStripMenuItem.ShortcutKeys = Keys.F3;
            toolbarToolStripMenuItem.ShortcutKeys = Keys.T | Keys.Alt;
            statusbarToolStripMenuItem.ShortcutKeys = Keys.S | Keys.Alt;
            channelListToolStripMenuItem1.ShortcutKeys = Keys.L | Keys.Alt;
            navigationBarToolStripMenuItem.ShortcutKeys = Keys.N | Keys.Alt;
            quickLineToolStripMenuItem.ShortcutKeys = Keys.Q | Keys.Alt;
            equalizerToolStripMenuItem.ShortcutKeys = Keys.E | Keys.Alt;
            videoPanelToolStripMenuItem.ShortcutKeys = Keys.V | Keys.Alt;
            // In the Keys enum, MButton | Space has the same bits as Keys.Home, so this shortcut
            // is Ctrl+Home.
            firstToolStripMenuItem.ShortcutKeys =
              Keys.MButton | Keys.Space | Keys.Control;

            // LButton | MButton | Space equals Keys.Left, so this is Ctrl+Left. In the same way,
            // the next item's combination equals Keys.Right and the last item's equals Keys.End.
            previuosToolStripMenuItem.ShortcutKeys =
              Keys.LButton | Keys.MButton | Keys.Space | Keys.Control;
            //Mouse LeftButton + MiddleButton + Space + Ctrl
            nextToolStripMenuItem.ShortcutKeys =
              Keys.LButton | Keys.RButton | Keys.MButton | Keys.Space | Keys.Control;
            // Mouse LeftButton + RightButton + MiddleButton + Space + Ctrl

            lastToolStripMenuItem.ShortcutKeys =
              Keys.LButton | Keys.RButton | Keys.Space | Keys.Control;
            //Mouse LeftButton + RightButton + Space + Ctrl
            aduioAndVideoSettinsgToolStripMenuItem.ShortcutKeys = Keys.O | Keys.Alt;
            cAMInterfaceToolStripMenuItem.ShortcutKeys = Keys.C | Keys.Alt;
            deviceOptionsToolStripMenuItem.ShortcutKeys = Keys.D | Keys.Alt;
            onlineManualToolStripMenuItem.ShortcutKeys = Keys.F1;
            // The skin-editing items get the same Ctrl shortcuts and Delete as the channel edit
            // items above.
            UndoskinToolStripMenuItem2.ShortcutKeys = Keys.Z | Keys.Control;
            RedoskinToolStripMenuItem3.ShortcutKeys = Keys.Y | Keys.Control;
            copyToolStripMenuItem1.ShortcutKeys = Keys.C | Keys.Control;
            CutToolStripMenuItem1.ShortcutKeys = Keys.X | Keys.Control;
            pasteToolStripMenuItem1.ShortcutKeys = Keys.P | Keys.Control;
            deleteToolStripMenuItem2.ShortcutKeys = Keys.Delete;
            SelectAllskinToolStripMenuItem2.ShortcutKeys = Keys.A | Keys.Control;
        }

        #region IDispose memeber

        protected override void Dispose(bool disposing)
        {
            // Designer components are released only on an explicit Dispose and not from the
            // finalizer path. The base call always runs so the form's own handle is freed.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion
    }
}
