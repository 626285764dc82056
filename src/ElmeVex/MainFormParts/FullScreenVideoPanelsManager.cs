/*
 * Runs the auto-show and auto-hide of the main form's side, navigation, toolbar and equalizer
 * panels, and of the mouse cursor, while the window is in fullscreen or TV window mode. The caller
 * invokes OnTimer repeatedly, and each tick first decides whether the cursor may hide, then,
 * unless a VOD channel list option is set, reveals a panel when the cursor is near an edge and
 * hides the others. The constructor registers the instance as BlackPanelHelper's static click
 * owner, so the IBlackPanelClickOwner_ methods are also called from the black panel. A countdown
 * reset by ResetPanelHideCounter delays edge-based hiding for a few ticks.
 */
using ElmeVex.MainFormParts;
using ElmeVex.OSD2;
using ElmeVex.VideoPanels;
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DaldeRix.Skins;

using ElmeVex.bc;
using IxroTor.Tools;
using UIC.PlatformDepended;

namespace ElmeVex.MainFormParts
{
    class FullScreenVideoPanelsManager : BlackPanel.IBlackPanelClickOwner
    {
        MainForm m_MainForm;
        MouseCursorVisibleManager _MouseCursorVisibleManager = new MouseCursorVisibleManager();
        /// <summary>
        /// Countdown in ticks. ResetPanelHideCounter sets it to 5, and each check lowers it while
        /// it is still at least 0, so it stops at -1. Edge-based hiding needs a value of 0 or less,
        /// which means the fifth check after a reset is the first one that may hide panels.
        /// </summary>
        int m_PanelsHideCounter = 0;

        public FullScreenVideoPanelsManager(MainForm mainForm)
        {
            m_MainForm = mainForm;
            BlackPanelHelper.g_BlackPanelClickOwner = this;
        }

        internal void OnTimer()
        {
            // Outside fullscreen or TV window mode, or while any mouse button is held, the cursor
            // is kept visible and no panel logic runs.
            if (!IBlackPanelClickOwner_IsPossibleShowAnyPanel() || Control.MouseButtons != MouseButtons.None)
            {
                _MouseCursorVisibleManager.Show2();
                return;
            }

            CheckPanelsAndCursorVisibleInFullScreen();
        }

        internal void ShowMouseCursor()
        {
            _MouseCursorVisibleManager.Show2();
        }

        internal void ResetPanelHideCounter()
        {
            m_PanelsHideCounter = 5;
        }

        void CheckPanelsAndCursorVisibleInFullScreen()
        {
            if (m_PanelsHideCounter >= 0)
                m_PanelsHideCounter--;

            Point mp = Control.MousePosition;
            bool mouse_hide = true;
            // Open non-modal forms, an open drop-down menu item, or any modal form each stop the
            // cursor from hiding.
            if (NotModalFormManager._m.OneOrMoreForms ||
                (m_MainForm.GetDropDownMenuItem() )
                )
            {
                mouse_hide = false;
            }

            foreach (Form f in Application.OpenForms)
            {
                if (f.Modal)
                {
                    mouse_hide = false;
                    break;
                }
            }

            // Cursor hiding proceeds only while nothing blocks it and the video manager reports
            // the same position for the current point; otherwise the cursor is shown again.
            if (mouse_hide && ElmeVex.VideoPanels.Manager._m.IsSamePosition(mp))
            {
                SkinPanel videoPanel = ElmeVex.VideoPanels.Manager._m.GetCurrentVideoPanel();
                if (videoPanel != null)
                    videoPanel.Capture = false;
                if (_MouseCursorVisibleManager.IsMouseCursorVisible)
                {
                    Point cp = m_MainForm.PointToClient(mp);
                    // Advances the cursor manager's hide count. Panels are swept and the cursor
                    // hidden only once it reports IsHideByCounter.
                    _MouseCursorVisibleManager.OnHideTimer();

                    if (_MouseCursorVisibleManager.IsHideByCounter)
                    {

                        HidePanelIfNeed(m_MainForm.m_LeftPanel, cp, ref mouse_hide);
                        HidePanelIfNeed(m_MainForm.NavigationPanel, cp, ref mouse_hide);
                        HidePanelIfNeed(m_MainForm.ToolBar, cp, ref mouse_hide);
                        HidePanelIfNeed(m_MainForm.EqualizarPanel, cp, ref mouse_hide);

                        // A visible panel under the cursor clears mouse_hide in HidePanelIfNeed,
                        // so the cursor stays while it rests on an open panel.
                        if (mouse_hide)
                        {
                            _MouseCursorVisibleManager.Hide();
                        }
                    }
                }
            }
            else
            {

                _MouseCursorVisibleManager.Show2();
            }
            if (!bc.Options.UIOptions.bChannelListListVod)
            {
                Rectangle fr = m_MainForm.ClientRectangle;
                // Edge reveal runs only when panels are allowed in fullscreen and the point
                // differs from the list position recorded at the start of fullscreen.
                if (m_MainForm.m_MFConfig.bShowPanelsInFullScreen && !m_MainForm.m_MFConfig.IsSamePositionListOnStartOfFullscreen(mp))
                {
                    if (_MouseCursorVisibleManager.IsMouseCursorVisible)
                    {
                        Form md;
                        Point cp = m_MainForm.PointToClient(mp);
                        if (!OSD2WindowsManager._m.IsUsedForMouse(cp))
                        {
                            // Revealing also requires the point to be inside the client area, some
                            // form to be active, and no dialog form to be present.
                            bool is_active_wnd_under = fr.Contains(cp) && Form.ActiveForm != null && !AppDialogs.IsAnyDialogFormPresent(m_MainForm.Handle, out md);

                            // While the cursor is over any visible panel, nothing is shown or
                            // hidden, so the open panel stays.
                            if ((m_MainForm.NavigationPanel.Bounds.Contains(cp) && m_MainForm.IsTopPanelVisible(m_MainForm.NavigationPanel)) ||
                                (m_MainForm.m_LeftPanel.Bounds.Contains(cp) && m_MainForm.IsTopPanelVisible(m_MainForm.m_LeftPanel)) ||
                                (m_MainForm.ToolBar.Bounds.Contains(cp) && m_MainForm.IsTopPanelVisible(m_MainForm.ToolBar)) ||
                                (m_MainForm.EqualizarPanel.Bounds.Contains(cp) && m_MainForm.IsTopPanelVisible(m_MainForm.EqualizarPanel)))
                            { }
                            else
                            {
                                int dh = 0;
                                // Hot zone heights: a visible panel uses its full size, a hidden
                                // one a thin strip. Example: with a 1000 px client height and a
                                // 150 px equalizer, the hidden zone is min(150, 100) = 100, so the
                                // zone is y > 900.
                                dh = m_MainForm.IsTopPanelVisible(m_MainForm.EqualizarPanel) ? m_MainForm.EqualizarPanel.Height : Math.Min(m_MainForm.EqualizarPanel.Height, (int)(fr.Height * 0.1));
                                bool is_show_equalizer = (cp.Y > m_MainForm.ClientSize.Height - dh) && is_active_wnd_under;

                                int th = 8;
                                // The navigation zone uses an 8 px strip when the panel is hidden,
                                // and it counts only while the equalizer is not visible.
                                dh = m_MainForm.IsTopPanelVisible(m_MainForm.NavigationPanel) ? m_MainForm.NavigationPanel.Height : Math.Min(m_MainForm.NavigationPanel.Height, th);
                                bool is_show_nav = (cp.Y > m_MainForm.ClientSize.Height - dh) && is_active_wnd_under && !m_MainForm.IsTopPanelVisible(m_MainForm.EqualizarPanel);

                                dh = m_MainForm.IsTopPanelVisible(m_MainForm.ToolBar) ? m_MainForm.ToolBar.Height : Math.Min(m_MainForm.ToolBar.Height, th);
                                // Zone precedence is equalizer, then navigation, then top toolbar,
                                // then left, then right; each later flag is cleared when an
                                // earlier one is set.
                                bool is_show_up = (cp.Y < dh && !is_show_nav) && is_active_wnd_under && !is_show_equalizer;

                                dh = m_MainForm.IsTopPanelVisible(m_MainForm.m_LeftPanel) ? m_MainForm.m_LeftPanel.Width : Math.Min(m_MainForm.m_LeftPanel.Width, th);
                                bool is_show_left = (cp.X < dh && !is_show_up && !is_show_nav) && is_active_wnd_under && !is_show_equalizer;

                                // The right zone uses the left panel's width because that same
                                // panel is docked to the right side.
                                dh = m_MainForm.IsTopPanelVisible(m_MainForm.m_LeftPanel) ? m_MainForm.m_LeftPanel.Width : Math.Min(m_MainForm.m_LeftPanel.Width, th);
                                bool is_show_right = (cp.X > fr.Width - dh && !is_show_up && !is_show_nav && !is_show_left) && is_active_wnd_under && !is_show_equalizer;

                                // The equalizer is hidden straight away when the cursor leaves its
                                // zone, without waiting for the countdown.
                                if (!is_show_equalizer)
                                {
                                    m_MainForm.HideTopPanel(m_MainForm.EqualizarPanel);
                                }

                                if (is_show_nav)
                                {
                                    if (_MouseCursorVisibleManager.IsMouseCursorVisible)
                                        IBlackPanelClickOwner_ShowBottom();
                                }
                                else
                                {
                                    if (m_PanelsHideCounter <= 0)
                                    {
                                        m_MainForm.HideTopPanel(m_MainForm.NavigationPanel);
                                        m_MainForm.HideTopPanel(m_MainForm.ToolBar);
                                    }
                                }


                                if (is_show_up)
                                {
                                    if (_MouseCursorVisibleManager.IsMouseCursorVisible)
                                        IBlackPanelClickOwner_ShowTop();
                                }
                                else
                                {
                                    if (m_PanelsHideCounter <= 0)
                                    {
                                        m_MainForm.HideTopPanel(m_MainForm.ToolBar);
                                    }
                                }

                                if (is_show_left)
                                {
                                    // The quick URL panel is hidden before the channel list docks
                                    // to the left; the right side docks without touching it.
                                    m_MainForm.QuickUrlPanel.Visible = false;
                                    m_MainForm.ShowTopPanel(m_MainForm.m_LeftPanel, DockStyle.Left);


                                }
                                else if (is_show_right)
                                {
                                    if (_MouseCursorVisibleManager.IsMouseCursorVisible)
                                        m_MainForm.ShowTopPanel(m_MainForm.m_LeftPanel, DockStyle.Right);
                                }
                                else
                                {
                                    if (m_PanelsHideCounter <= 0)
                                    {
                                        m_MainForm.HideTopPanel(m_MainForm.m_LeftPanel);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        bool IsPointOnPanel(Control panel, Point mp)
        {
            if (m_MainForm.IsTopPanelVisible(panel))
            {
                return panel.Bounds.Contains(mp);
            }
            return false;
        }

        /// <summary>
        /// Only clears hide_mouse and never sets it, so one panel under the cursor is enough to
        /// keep the cursor visible after the other panels are checked.
        /// </summary>
        internal void HidePanelIfNeed(Control panel, Point mp, ref bool hide_mouse)
        {
            if (m_MainForm.IsTopPanelVisible(panel))
            {
                if (panel.Bounds.Contains(mp))
                {
                    hide_mouse = false;
                }
                else
                {
                    m_MainForm.HideTopPanel(panel);
                }
            }
        }

        public bool IBlackPanelClickOwner_IsAnyPanelVisible()
        {
            // The equalizer is not counted here.
            return m_MainForm.IsTopPanelVisible(m_MainForm.m_LeftPanel) ||
                m_MainForm.IsTopPanelVisible(m_MainForm.NavigationPanel) ||
                m_MainForm.IsTopPanelVisible(m_MainForm.ToolBar);
        }

        public bool IBlackPanelClickOwner_IsPossibleShowAnyPanel()
        {
            var m = m_MainForm.m_MFConfig.Mode;
            return (m == EAppMainWindowFullScreenMode.Fullscreen || m == EAppMainWindowFullScreenMode.TvWindow);
        }
        public void IBlackPanelClickOwner_ShowChannelList(bool right)
        {
            if (!right)
            {
                m_MainForm.QuickUrlPanel.Visible = false;
                m_MainForm.ShowTopPanel(m_MainForm.m_LeftPanel, DockStyle.Left);
            }
            else
            {
                m_MainForm.ShowTopPanel(m_MainForm.m_LeftPanel, DockStyle.Right);
            }
        }

        public void IBlackPanelClickOwner_HideChannelList()
        {
            // Hides nothing until the cursor manager reports IsHideByCounter. The equalizer is
            // left as it is.
            if (!_MouseCursorVisibleManager.IsHideByCounter) return;
            m_MainForm.HideTopPanel(m_MainForm.m_LeftPanel);
            m_MainForm.HideTopPanel(m_MainForm.NavigationPanel);
            m_MainForm.HideTopPanel(m_MainForm.ToolBar);
        }

        public void IBlackPanelClickOwner_ShowTop()
        {
            if (!Customization._m.GetFlag(Customization.EFlags.ShowToolbar, true))
                return;
            // Nothing is shown when the ShowToolbar customization flag reads false. A toolbar
            // already docked at the bottom stays at the bottom; any other dock becomes top.
            m_MainForm.ShowTopPanel(m_MainForm.ToolBar, m_MainForm.ToolBar.Dock == DockStyle.Bottom ? DockStyle.Bottom : DockStyle.Top);
        }

        public void IBlackPanelClickOwner_ShowBottom()
        {
            if (m_MainForm.ToolBar.Dock == DockStyle.Bottom)
                IBlackPanelClickOwner_ShowTop(); //if ToolBar is already opened from bottom..
            else
                m_MainForm.ShowTopPanel(m_MainForm.NavigationPanel, DockStyle.Bottom);
        }



        public void IBlackPanelClickOwner_OnMouseMove()
        {
            // Forwards the move to the current app window's auto-hide side handling and makes the
            // cursor visible again.
            UIC.AppWindows.AppWindowsManager.CurrentWindow.AutoHideLeftSide.OnMouseMove();
            _MouseCursorVisibleManager.Show2();
        }
    }
}
