/*
 * Implements the UI API and the keyboard/mouse preview hooks on behalf of the main form. The
 * action-list methods forward commands to main-form panels, the toolbar and the channel tree, pick
 * a parent for message boxes and manage focus. The two KMPreview methods run a fixed order of
 * checks to decide whether an input event stays with the GUI (RequiredByGui), was handled here
 * (Processed) or goes to the video panels manager, and otherwise is left unclaimed (NotRequired).
 * Dialog detection for both comes from AppDialogs.IsAnyDialogFormPresent.
 */
using BaseEngine;
using ChList;
using CommonWin32;
using ElmeVex.VideoPanels;
using System;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using ExchangeHub;
using Tools;
using ElmeVex.OSD2;
using CPC;
using ElmeVex.PEWrapper;
using System.Drawing;
using System.Resources;
using CPC.Engines;
using IxroTor.Tools;

namespace ElmeVex
{
    partial class UIApiImplementation : IUIApi, IKMPreview
    {
        private MainForm _MainForm;
        public UIApiImplementation(MainForm mainForm)
        {
            // Registering in UIApi._m makes the most recently constructed instance the global one.
            _MainForm = mainForm;
            UIApi._m = this;
        }

        public void ActionList_SelectChannelInTree(Node ch_node)
        {
            // Does nothing for a null node or when its tree is not the current UI channel tree.
            if (ch_node == null) return;
            IUIChannelTree channelTree = ChannelList._m.GetUiChannelTreeIfCurrent(ch_node.ParentChannelTree);
            if (channelTree == null) return;
            channelTree.SelectNode(ch_node);
        }

        public void ActionList_ShowGuiChannelList()
        {
            _MainForm.LeftPanelVisible = !_MainForm.LeftPanelVisible;
        }

        public void ActionList_ShowGuiEpg()
        {
            _MainForm._MainFormToolBar.ToolButtonEpg_Click(null, null);
        }

        public void ActionList_OnSubtitleChangeStatus()
        {
            _MainForm.ToolButtonSubtitle.Checked = CPC.Engines.Settings.EnginesSettings.bEnableSubtitles;
        }

        private string GetCaption(Form f)
        {
            return f.GetType().ToString() + " - " + f.Text;
        }

        public IWin32Window ActionList_GetDialogParent()
        {
            CPC.UILog.Log("-------------- GetDialogParent");
            // Walks open forms from last to first, logging each caption, and returns the first one
            // that is not an OSD form, a download progress form or an update report tooltip.
            // Returns null when all are skipped.
            for (int i = Application.OpenForms.Count - 1; i >= 0; --i)
            {
                CPC.UILog.Log(GetCaption(Application.OpenForms[i]));
                if (Application.OpenForms[i] is DaldeRix.Skins.OSDForm) continue;
                if(Application.OpenForms[i] is CD.DownloadingProgressForm) continue;
                if (Application.OpenForms[i] is UpdateReportToolTipForm) continue;
                CPC.UILog.Log("-------------- sel " + GetCaption(Application.OpenForms[i]));
                return Application.OpenForms[i];
            }
            CPC.UILog.Log("-------------- sel NULL");
            return null;
        }

        /// <summary>
        /// An empty screen point clears the main form's focus at once. Otherwise, unless a dialog
        /// is present, the method descends from the main form through the visible children under
        /// the point, and the deepest control decides.
        /// </summary>
        public void ActionList_ResetFocus(IntPtr wnd, Point screen_point)
        {
            bool n = screen_point.IsEmpty;
            if (!n)
            {
                Form dialog;
                if (AppDialogs.IsAnyDialogFormPresent(wnd, out dialog)) return;

                Control ctr = _MainForm;
                Point pt;
                Control child;
                while (ctr != null)
                {
                    pt = ctr.PointToClient(screen_point);
                    child = null;

                    // On a ToolStrip the descent stops, and focus is cleared only when no
                    // selectable item lies under the point.
                    if (ctr is ToolStrip)
                    {
                        var item = ((ToolStrip)ctr).GetItemAt(pt);
                        if(item == null || !item.CanSelect)
                        {
                            n = true;
                            break;
                        }
                        break;
                    }

                    child = ctr.GetChildAtPoint(pt, GetChildAtPointSkip.Invisible);
                    if (child == null)
                    {
                        // The deepest control clears focus only when it is not a tab stop, not a
                        // Button and not the main form itself. For example, a click on a Label
                        // clears focus, while on a TextBox it stays.
                        n = !ctr.TabStop && !(ctr is Button) && ctr != _MainForm ? true : false;
                    }
                    ctr = child;
                }
            }
            if (n)
            {
                _MainForm.ActiveControl = null;
            }
        }

        public bool ActionList_StopEngineBeforePowerOff()
        {
            if (RecordProcessID.IsAnyRecording())
            {
                // The message text has the product name replaced by the configured application
                // name. The default button is No, and answering No cancels power-off without
                // stopping anything.
                string s = PLoc.P.GetString("DoYouWishToStopRecordAndExitFromProgDVB").Replace("ProgDVB", CPC.Customization.GlobalCPC.ApplicationName);
                if (MessageBox.Show(ActionList_GetDialogParent(), s, Loc.g.GetString("Caption_Confirmation"), MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.No)
                {
                    Tools.StartupLog.stWriteLine("Cancel closing");
                    return false;
                }
            }
            MainCDManager._m.Stop();

            return true;
        }

        /// <summary>
        /// Navigation keys the focused channel tree handles itself (Enter: CActionList clicks the focused channel).
        /// </summary>
        private static Keys[] KMPreview_UsedKeysArray = new Keys[] { Keys.Up, Keys.Down, Keys.Prior, Keys.Next, Keys.End };
        public void ActionList_RcNumberKey(int n)
        {
            // Remote-control digits are used only while the quick URL panel is visible; otherwise
            // they are dropped here.
            if (_MainForm.QuickUrlPanel.Visible)
            {
                _MainForm.m_QuickUrlPanelControl.OnRcNumber(n);
            }
        }
        public EKMPreviewResult KMPreview_KeyboardKey(IntPtr wnd, Keys key)
        {
            Form dialog;
            // With a dialog present, every key goes to the GUI. Escape also closes the dialog
            // found, which may be null when the plugin counter or a foreign window triggered the
            // check.
            if (AppDialogs.IsAnyDialogFormPresent(wnd, out dialog))
            {
                if(key == Keys.Escape && dialog != null)
                {
                    dialog.Close();
                }
                return EKMPreviewResult.RequiredByGui;
            }

 
            // Non-modal forms keep keys as well, and Escape is handed to their manager.
            if (NotModalFormManager._m.OneOrMoreForms)
            {
                if (key == Keys.Escape)
                {
                    NotModalFormManager._m.OnEscape();
                }
                return EKMPreviewResult.RequiredByGui;
            }


            ChTreeGuiControl uictrl = _MainForm.GetUIChannelTree();
            if (uictrl != null && uictrl.Focused)
            {
                foreach (var ch in KMPreview_UsedKeysArray)
                {
                    if (ch == key) return EKMPreviewResult.RequiredByGui;
                }
            }

            // An open drop-down menu, a focused URL field in the quick URL panel, or label editing
            // in the channel tree all keep the key. Only after these checks is the video panels
            // manager asked.
            if (_MainForm.GetDropDownMenuItem()) return EKMPreviewResult.RequiredByGui;
            if (_MainForm.m_QuickUrlPanelControl != null && _MainForm.m_QuickUrlPanelControl.Visible)
            {
                Control visibleActive = _MainForm.ActiveControl;
                if (_MainForm.ActiveControl == _MainForm.m_QuickUrlPanelControl)
                {
                    if (_MainForm.m_QuickUrlPanelControl.IsUrlInFocus()) return EKMPreviewResult.RequiredByGui;
                }
            }
            if (uictrl != null && uictrl.IsEditing) return EKMPreviewResult.RequiredByGui;
            EKMPreviewResult r = ElmeVex.VideoPanels.Manager._m.KMPreview_KeyboardKey(wnd, key);
            if (r != EKMPreviewResult.NotRequired) return r;

            return EKMPreviewResult.NotRequired;
        }

        public EKMPreviewResult KMPreview_MouseEvent(IntPtr wnd, Point mouse_position, MouseButtons mb, int wheelDelta)
        {
            Form dialog;
            // Uses the same precedence as the keyboard preview: dialogs and non-modal forms claim
            // every mouse event.
            if(AppDialogs.IsAnyDialogFormPresent(wnd, out dialog)) return EKMPreviewResult.RequiredByGui;

            if (NotModalFormManager._m.OneOrMoreForms) return EKMPreviewResult.RequiredByGui;

            ChTreeGuiControl uictrl = _MainForm.GetUIChannelTree();
            if (wheelDelta != 0)
            {
                if(_MainForm.m_MFConfig.IsTopPanelVisible(_MainForm.m_LeftPanel))
                {
                    if (uictrl != null)
                    {
                        Point pp = uictrl.PointToClient(mouse_position);
                        // The bounds test includes the right and bottom edges, so a 200-wide tree
                        // accepts X from 0 to 200. A hit scrolls the tree directly and marks the
                        // event Processed.
                        bool b = (0 <= pp.X && uictrl.Bounds.Width >= pp.X && 0 <= pp.Y && uictrl.Bounds.Height >= pp.Y);
                        if (b)
                        {
                            uictrl.MyMouseWheel(wheelDelta);
                            return EKMPreviewResult.Processed;
                        }
                    }
                }
            }

            if (_MainForm.GetDropDownMenuItem()) return EKMPreviewResult.RequiredByGui;
            EKMPreviewResult r = ElmeVex.VideoPanels.Manager._m.KMPreview_MouseEvent(wnd, mouse_position, mb, wheelDelta);
            if (r != EKMPreviewResult.NotRequired) return r;

            // Containment is tested only for a rectangle with positive width, and a point inside
            // it is left unclaimed.
            Rectangle mainDisplayRectangle = ElmeVex.VideoPanels.Manager._m.GetMainDisplayRectangle();
            if (mainDisplayRectangle.Width > 0)
            {
                if (mainDisplayRectangle.Contains(mouse_position))
                {
                    return EKMPreviewResult.NotRequired;
                }
            }

            // Bounds are in parent coordinates, hence the conversion through Parent. The event is
            // claimed only if it was aimed at the tree's own window.
            if (uictrl != null && uictrl.Bounds.Contains(uictrl.Parent.PointToClient(mouse_position)))
            {
                if (uictrl.Handle == wnd)
                {
                    return EKMPreviewResult.RequiredByGui;
                }
            }
            return EKMPreviewResult.NotRequired;
        }
    }
}
