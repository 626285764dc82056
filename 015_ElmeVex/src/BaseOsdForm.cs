/*
 * Lets a WinForms form act as an on-screen display drawn over the video window. It creates a
 * native overlay through MeldaTraExtAPI.OSD and pushes each rendered frame to it. On Load it
 * applies a skin, hides the other radio-mode windows and creates the overlay. VisibleChanged shows
 * or hides the overlay and asks for a redraw, DrawOSD copies the rendered bitmap's pixels into the
 * overlay, and FormClosed destroys it. All of these steps share the m_ID handle. IsRequestClose
 * lets a caller auto-hide the form once a given time has passed since m_ShowedTime.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using System.Drawing.Imaging;
using CommonWin32;
using DaldeRix.Skins;

namespace ElmeVex
{
    public class BaseOsdForm : OSDForm
    {
        public ElmeVex.Actions.CAction m_FromAction = null;
        /// <summary>
        /// Handle of the native overlay; IntPtr.Zero means none exists, and each native call below
        /// is guarded on it.
        /// </summary>
        private IntPtr m_ID = IntPtr.Zero;
        /// <summary>
        /// Per-instance number taken from m_statGenID; it is passed to Create and lets
        /// HideAllRadioWindowsExcludeThis spare this window.
        /// </summary>
        private int m_InterfaceWndID = 0;
        /// <summary>
        /// Holds the result of the most recent Draw2 call and stays false until a draw has
        /// succeeded.
        /// </summary>
        private bool m_bShowedOK = false;
        public virtual int GetOsdWindowID()
        {
            return m_InterfaceWndID;
        }
        public bool IsOsdShowed()
        {
            return m_bShowedOK;
        }
        /// <summary>
        /// While false, DrawOSD events are dropped before any rendering work is done.
        /// </summary>
        protected bool m_bReadyForRendering = true;
        /// <summary>
        /// Shared by all instances; when true, Load skips skinning, hiding other windows and
        /// creating the native overlay.
        /// </summary>
        static public bool m_bInEditorMode = false;
        static int m_statGenID = 1;
        public BaseOsdForm()
        {
            // Post-increment, so the first form gets ID 1 and the counter moves to 2.
            m_InterfaceWndID = m_statGenID++;
            InitializeComponent();
        }
        /// <summary>
        /// Start of the auto-hide interval; it is reset on Load and by UpdateImformation.
        /// </summary>
        public DateTime m_ShowedTime = DateTime.Now;
        /// <summary>
        /// An override returning false makes IsRequestClose return false for every time value.
        /// </summary>
        public virtual bool IsAutoHideMode()
        {
            return true;
        }
        /// <summary>
        /// In radio mode, loading this form hides the other radio windows, and the flag is also
        /// passed to the native Create call.
        /// </summary>
        public virtual bool IsRadioMode()
        {
            return true;
        }
        public virtual bool IsDialogWnd()
        {
            return false;
        }
        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), System.Drawing.Color.SkyBlue);
            this.ClientSize = new System.Drawing.Size(538, 228);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Location = new System.Drawing.Point(0, 0);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "BaseOsdForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.BaseOsdForm_FormClosed);
            this.DrawOSD += new DaldeRix.Skins.DrawOSDEventHandler(this.BaseOsdForm_DrawOSD);
            this.VisibleChanged += new System.EventHandler(this.BaseOsdForm_VisibleChanged);
            this.Load += new System.EventHandler(this.BaseOsdForm_Load);
            ResumeLayout(false);
        }
        protected virtual bool IsSkinThisWindow()
        {
            return true;
        }
        private void BaseOsdForm_Load2()
        {
            if (m_bInEditorMode == false)
            {
                if (IsRadioMode())
                {
                    COSDManager.manager.HideAllRadioWindowsExcludeThis(GetOsdWindowID());
                }
                if (COSDManager.manager.m_CurrentSkin2 != null && IsSkinThisWindow())
                {
                    // The skin entry is looked up by the form's Name.
                    SetSkinObject(COSDManager.manager.m_CurrentSkin2[Name]);
                }
                RecreateOsdWindow();
            }
        }
        public void RecreateOsdWindow()
        {
            if (m_ID != IntPtr.Zero) CommonWin32.MeldaTraExtAPI.OSD.Destroy(m_ID);
            m_ID = IntPtr.Zero;
            // Converts form opacity into a transparency percentage: Opacity 0.75 gives (1 - 0.75)
            // * 100 = 25, and a fully opaque form gives 0.
            int Opacity = (int)((1.0 - this.Opacity) * 100.0);
            // Assigning Height and Width resizes the form itself, capping it at 1920x1080 in HD
            // mode and at 720x576 otherwise.
            if (COSDManager.manager.IsHdMode == true)
            {
                if (Height > 1080) Height = 1080;
                if (Width > 1920) Width = 1920;
            }
            else
            {
                if (Height > 576) Height = 576;
                if (Width > 720) Width = 720;
            }
            // The native call takes edges rather than a size, so Left 10 with Width 200 gives a
            // right edge of 210.
            int me_bottom = Top + Height;
            int me_right = Left + Width;
            BaseEngine.Graph video_window = COSDManager.manager.GetVideoWindow();
            // With no video window, m_ID stays Zero, so later draw and show calls do nothing until
            // this method runs again.
            if (video_window != null)
                m_ID = CommonWin32.MeldaTraExtAPI.OSD.Create(video_window.ID.UnsafeID, Left, Top, me_right, me_bottom, IsRadioMode(), Name, Opacity, GetOsdWindowID());
            if (m_ID != IntPtr.Zero)
                CommonWin32.MeldaTraExtAPI.OSD.Show(m_ID, Visible);
        }
        public void UpdateStartedTime()
        {
            m_ShowedTime = DateTime.Now;
        }
        private void BaseOsdForm_Load(object sender, System.EventArgs e)
        {
            UpdateStartedTime();
            try
            {
                // Exceptions are swallowed, so a failed load leaves the form open but with no
                // native overlay.
                BaseOsdForm_Load2();
            }
            catch (Exception)
            {
                return;
            }
        }
        /// <summary>
        /// Hook that lets subclasses paint onto the bitmap just before its pixels are sent to the
        /// overlay.
        /// </summary>
        protected virtual void BeforDrawOSD(Bitmap bmp)
        {
        }
        private void BaseOsdForm_DrawOSD(DrawOSDEventArgs e)
        {
            if (m_ID != IntPtr.Zero)
            {
                if (COSDManager.manager.GetVideoWindow() != null)
                {
                    // Frames are skipped while the main window is changing its style.
                    if (COSDManager.manager.bMainWindowStyleChanging == false)
                    {
                        BeforDrawOSD(e.Bitmap);
                        // The bitmap is locked in its own pixel format, its Scan0 pointer is
                        // handed to Draw2, and it is unlocked straight after.
                        BitmapData bmpData = e.Bitmap.LockBits(new Rectangle(0, 0, e.Bitmap.Width, e.Bitmap.Height), ImageLockMode.ReadOnly, e.Bitmap.PixelFormat);
                        m_bShowedOK = CommonWin32.MeldaTraExtAPI.OSD.Draw2(m_ID, bmpData.Width, bmpData.Height, bmpData.Scan0);
                        e.Bitmap.UnlockBits(bmpData);
                    }
                }
            }
        }
        private void BaseOsdForm_DrawOSD(object sender, DrawOSDEventArgs e)
        {
            if (m_bReadyForRendering == true)
            {
                try
                {
                    // Any exception is swallowed, and m_bShowedOK then keeps its previous value.
                    BaseOsdForm_DrawOSD(e);
                }
                catch (Exception)
                {
                }
            }
        }
        private void BaseOsdForm_FormClosed2()
        {
            if (m_ID != IntPtr.Zero)
            {
                if (COSDManager.manager.GetVideoWindow() != null)
                {
                    CommonWin32.MeldaTraExtAPI.OSD.Destroy(m_ID);
                }
            }
            // The handle is cleared even when Destroy was not called because the video window was
            // gone.
            m_ID = IntPtr.Zero;
        }
        private void BaseOsdForm_FormClosed(object sender, System.Windows.Forms.FormClosedEventArgs e)
        {
            try
            {
                BaseOsdForm_FormClosed2();
            }
            catch (Exception)
            {
                return;
            }
        }
        private void BaseOsdForm_VisibleChanged2()
        {
            if (m_ID == IntPtr.Zero)
                return;
            if (COSDManager.manager.GetVideoWindow() == null)
                return;
            CommonWin32.MeldaTraExtAPI.OSD.Show(m_ID, Visible);
            if (Visible == true)
            {
                // Becoming visible triggers a fresh render, so the overlay does not show stale
                // pixels.
                RaiseDrawOSD();
            }
        }
        private void BaseOsdForm_VisibleChanged(object sender, System.EventArgs e)
        {
            try
            {
                BaseOsdForm_VisibleChanged2();
            }
            catch (Exception)
            {
                return;
            }
        }
        public virtual void UpdateImformation()
        {
            // Restarts the auto-hide interval and re-shows the overlay with the current
            // visibility.
            UpdateStartedTime();
            if (m_ID != IntPtr.Zero)
            {
                if (COSDManager.manager.GetVideoWindow() != null)
                {
                    CommonWin32.MeldaTraExtAPI.OSD.Show(m_ID, Visible);
                }
            }
        }
        public virtual bool SendRcKey(COSDManager.EKeys key)
        {
            // The base class returns false for every key.
            return false;
        }
        public virtual bool IsRequestClose(DateTime now, TimeSpan visible_time)
        {
            if (IsAutoHideMode() == false)
                return false;
            // Expiry is strict: shown at time t with visible_time 5 s, the check returns false at
            // t+5 s and true at t+6 s.
            DateTime expire_time = m_ShowedTime + visible_time;
            return expire_time < now;
        }
    }
}
