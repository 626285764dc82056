/*
 * Lets the user drag a window by pressing the left button inside a panel and moving the mouse, and
 * turns short presses into clicks and context menus for the owner. The constructor subscribes the
 * four mouse handlers. MouseDown records the start point and captures the mouse, MouseMove shifts
 * the form by each step's delta while captured, and MouseUp either reports the finished move or
 * forwards a click. The last drag position lives on the shared Manager object.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace ElmeVex.VideoPanels
{
    class MovingMainFormByMouseInPanel
    {
        private Control m_Panel;
        private MovingMainFormByMouseInPanelOwner m_Page;
        /// <summary>
        /// Screen position at the last mouse-down, compared with the release point in
        /// VideoPanel_MouseUp to tell a drag from a click.
        /// </summary>
        private Point m_MouseDownPoint;
        internal MovingMainFormByMouseInPanel
            (  Control c,
              MovingMainFormByMouseInPanelOwner p
               )
        {
            m_Panel = c;
            m_Page = p;
            SetMouseEvents();
            
        }

        internal void RemoveMouseEvents()
        {
            // Detaches with new delegate instances; removal matches by target and method, so these
            // cancel the subscriptions made in SetMouseEvents.
            m_Panel.MouseDown -= new MouseEventHandler(VideoPanel_MouseDown);
            m_Panel.MouseUp -= new MouseEventHandler(VideoPanel_MouseUp);
            m_Panel.MouseMove -= new MouseEventHandler(VideoPanel_MouseMove);
            m_Panel.MouseDoubleClick -= new MouseEventHandler(VideoPanel_MouseDoubleClick);
            m_Panel.CursorChanged += new EventHandler(M_Panel_CursorChanged);

        }

        private void M_Panel_CursorChanged(object sender, EventArgs e)
        {
            Console.WriteLine("Changed");
        }

        /// <summary>
        /// Called by the constructor; calling it again without RemoveMouseEvents first would
        /// subscribe each handler twice, so each event would run twice.
        /// </summary>
        internal void SetMouseEvents()
        {
            m_Panel.MouseDown += new MouseEventHandler(VideoPanel_MouseDown);
            m_Panel.MouseUp += new MouseEventHandler(VideoPanel_MouseUp);
            m_Panel.MouseMove += new MouseEventHandler(VideoPanel_MouseMove);
            m_Panel.MouseDoubleClick += new MouseEventHandler(VideoPanel_MouseDoubleClick);
           
        }
        const int DBL_COD = 10_000;

        /// <summary>
        /// True when the event's X coordinate is at or above DBL_COD; MouseDown then forwards the
        /// press to the action list with true as its first argument.
        /// </summary>
        public static bool IsDblClick(MouseEventArgs e2)
        {
            return (e2.X >= DBL_COD);
        }
        protected void VideoPanel_MouseDown(object sender, MouseEventArgs e2)
        {

            Control c = (Control)sender;
            m_MouseDownPoint = Control.MousePosition;
            if(IsDblClick(e2)) { 
                Actions.CActionList._m.SendMouseEvent(true,e2.Button,e2.Delta);
            }


            int d = 0;
            // Inside-bounds test in client coordinates, since d is 0: a 200x100 panel accepts X
            // 0..199 and Y 0..99.
            bool b1 = e2.X >= d && e2.Y >= d && (c.Width - d) > e2.X && (c.Height - d) > e2.Y;
            // The else below pairs with if (b1), so capture is released only for a left press
            // outside the panel; other buttons leave capture as it was.
            if(e2.Button==MouseButtons.Left)
            if (b1)
            {
                // Seeds the drag origin that VideoPanel_MouseMove subtracts from each new
                // position.
                Manager._m.m_FrameMove_LastMousePosition = Control.MousePosition;
                    m_MouseDownPoint = Manager._m.m_FrameMove_LastMousePosition;
                c.Capture = true;
            }
            else
            {
                c.Capture = false;
            }

            // A right press inside the panel first offers the owner its own menu through
            // OnContextMenu2; the shared popup, tagged with this panel, appears when the owner
            // returns false or the press is outside.
            if (e2.Button == MouseButtons.Right)
            {
                Manager._m.m_MainForm.VideoPanelPopupMenu.Tag = c;
                if (!b1)
                {
                    Manager._m.m_MainForm.VideoPanelPopupMenu.Show(Control.MousePosition);
                }
                else
                {
                    if (!m_Page.OnContextMenu2((Control)sender))
                    {
                        Manager._m.m_MainForm.VideoPanelPopupMenu.Show(Control.MousePosition);
                    }
                }
            }
            else Actions.CActionList._m.SendMouseEvent(false, e2.Button, e2.Delta);
                
        }


        protected void VideoPanel_MouseUp(object sender, MouseEventArgs e)
        {
            Control thePanel = (Control)sender;
            thePanel.Capture = false;
            Point p = Control.MousePosition;
            p.X -= m_MouseDownPoint.X;
            p.Y -= m_MouseDownPoint.Y;
            // Movement is judged by squared distance in screen pixels: dx 1, dy 0 gives 1 and
            // counts as a click; dx 1, dy 1 gives 2 and counts as a move, reported through
            // AfterResizeOrMove(false).
            if ( 1<p.X * p.X + p.Y*p.Y)
            {
                Manager._m.m_MainForm.m_MFConfig.AfterResizeOrMove(false);
            }
            else
            {
                // A click reaches the owner only for the left or right button and only when the
                // release lands inside the panel.
                if (e.Button == MouseButtons.Left || e.Button == MouseButtons.Right)
                {

                    bool b1 =
                        e.X >= 0 &&
                        e.Y >= 0 &&
                        (thePanel.Width) > e.X &&
                        (thePanel.Height) > e.Y;

                    if (b1)
                    {
                        m_Page.OnMouseClick(thePanel, e);

                    }
                }
            }
        }

        protected void VideoPanel_MouseMove(object sender, MouseEventArgs e)
        {

            // No dragging while the main form's config reports a process in progress.
            if (Manager._m.m_MainForm.m_MFConfig.InProcess)
                return;

            if (Cursor.Current != null && Cursor.Current.Handle != Cursors.Default.Handle)
            {
                m_Panel.Cursor = Cursors.Default;
            }
            Control c = (Control)sender;
            // Without the left button held, capture is dropped; with it, the window moves only
            // while captured and outside full-screen mode.
            if (e.Button != MouseButtons.Left)
                c.Capture = false;
            else if (c.Capture && (Manager._m.m_MainForm.m_MFConfig.Mode != UIC.PlatformDepended.EAppMainWindowFullScreenMode.FullScreen))
            {
                
                Form f;
                
               
                // A panel hosted on a TabPage moves the form that contains it; any other control
                // moves the main form.
                if (c is TabPage)
                {
                    f = c.FindForm();
                }
                else
                {
                    
                    f = Manager._m.m_MainForm;
                }
                Point currentMousePosition = Control.MousePosition;
                if (f != null)
                {
                   
                    // Moves by the delta since the previous event and then stores the current
                    // point, so steps add up: form at (100,100), last (500,300), now (510,305)
                    // gives (110,105).
                    f.Location = new Point(
                        f.Location.X + currentMousePosition.X - Manager._m.m_FrameMove_LastMousePosition.X,
                        f.Location.Y + currentMousePosition.Y - Manager._m.m_FrameMove_LastMousePosition.Y);
                        Manager._m.m_FrameMove_LastMousePosition = currentMousePosition;
                }

            }

        }

        protected void VideoPanel_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            m_Page.OnDoubleClick(e);
        }


    }
}
