/*
 * Mirrors a borderless WinForms form into a native on-screen overlay drawn over the video window
 * through MeldaTraExtAPI.OSD. On Load, unless editor mode is on, it hides the other radio windows,
 * applies the current skin and creates the native overlay at the form's bounds, clamped to the
 * maximum video size. Each DrawOSD event locks the rendered bitmap and passes its pixels to Draw2.
 * VisibleChanged shows or hides the overlay and redraws it, and FormClosed destroys it.
 * m_ShowedTime, reset on load and on each UpdateInformation, drives auto-hide through
 * IsRequestClose.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using CPC.Actions;
using static CPC.Loc;
using CommonWin32;
using DaldeRix.Skins;
using System.IO;
using ElmeVex.OSD2;
using CPC.Engines;

namespace ElmeVex
{
    public class BaseOsdForm : OSDForm, IOSDWindowPropertiresForHelper, IOSD2BaseWindowOwnderForm
    {
        #region Data

        /// <summary>
        /// Shared counter that gives each new window its own ID, starting at 1; the constructor
        /// takes the current value and then increments it.
        /// </summary>
        private static int m_statGenID = 1;
        int m_InterfaceWndID;

        /// <summary>
        /// Native overlay handle; IntPtr.Zero means no overlay exists, and every method that calls
        /// MeldaTraExtAPI.OSD checks it first.
        /// </summary>
        IntPtr m_ID = IntPtr.Zero;
        /// <summary>
        /// Holds the result of the last Draw2 call, and IsVisible on the helper interface reports
        /// this value rather than the form's Visible property.
        /// </summary>
        bool m_bShowedOK = false;
        /// <summary>
        /// While false, DrawOSD events are ignored and nothing is pushed to the overlay.
        /// </summary>
        protected bool m_bReadyForRendering = true;
        public DateTime m_ShowedTime = DateTime.UtcNow;

        public virtual int GetOsdWindowID() { return m_InterfaceWndID; }
        public bool IsOsdShowed() { return m_bShowedOK; }

        /// <summary>
        /// Static, so it affects every window; while true, Load neither applies a skin nor creates
        /// an overlay.
        /// </summary>
        public static bool m_bInEditorMode = false;

        public CPC.Actions.BaseAction m_FromAction = null;
        #endregion

        #region Event Handlers

        void IOSD2BaseWindowOwnderForm.RaiseDrawOSD(string dbg) => base.RaiseDrawOSD(dbg);

        public BaseOsdForm()
        {


            m_InterfaceWndID = m_statGenID++;
            InitializeComponent();
        }

        /// <summary>
        /// Subclass hooks: radio mode hides the other radio windows on load and is also passed to
        /// Create, and auto-hide mode lets IsRequestClose close the window.
        /// </summary>
        protected virtual bool IsNeedMeldaTraSkin() { return true; }
        public virtual bool IsAutoHideMode() { return true; }
        public virtual bool IsRadioMode() { return true; }
        public virtual bool IsDialogWnd() { return false; }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // BaseOsdForm
            // 
            this.BackColor = Color.FromArgb(255, Color.SkyBlue);
            this.ClientSize = new System.Drawing.Size(538, 228);
            this.FormBorderStyle = FormBorderStyle.None;
            this.Location = new System.Drawing.Point(0, 0);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "BaseOsdForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.FormClosed += new FormClosedEventHandler(this.BaseOsdForm_FormClosed);
            this.DrawOSD += BaseOsdForm_DrawOSD;
            this.VisibleChanged += new System.EventHandler(this.BaseOsdForm_VisibleChanged);
            this.Load += new System.EventHandler(this.BaseOsdForm_Load);
            this.ResumeLayout(false);

        }
        protected virtual bool IsSkinThisWindow() { return true; }
        void BaseOsdForm_Load2()
        {
            if (!m_bInEditorMode)
            {
                if (IsRadioMode())
                {                    
                    COSDManager.manager.HideAllRadioWindowsExcludeThis(GetOsdWindowID());
                }

                // The skin entry is looked up by the form's Name, so the Name set in a subclass's
                // InitializeComponent selects its skin.
                if (COSDManager.manager.m_CurrentSkin2 != null && IsSkinThisWindow() && IsNeedMeldaTraSkin())
                    SetSkinObject( COSDManager.manager.m_CurrentSkin2[Name] );                

                RecreateOsdWindow();
            }
        }

        /// <summary>
        /// Upper bound for the overlay: 1920x1080 in HD mode, otherwise 720x576.
        /// </summary>
        protected Size GetMaxWindowSize()
        {
            if( COSDManager.manager.IsHdMode)
            {
                return new Size(1920, 1080);
            }
            else
            {
                return new Size(720, 576);
            }

        }
        public void RecreateOsdWindow()
        {
            // Destroys any existing overlay first, so a second call replaces it with a new one.
            if( m_ID != IntPtr.Zero) MeldaTraExtAPI.OSD.Destroy( m_ID);
            m_ID = IntPtr.Zero;

            // Converts Opacity to a transparency percentage, for example 0.75 becomes 25 and a
            // fully opaque form gives 0.
            int transp = (int)((1.0 - Opacity)*100);

            Size maxwnd = GetMaxWindowSize();
            // Shrinks the form itself, not only the overlay; for example, a Height of 1200 in HD
            // mode becomes 1080.
            if(Height > maxwnd.Height)  Height = maxwnd.Height;
            if(Width > maxwnd.Width)    Width = maxwnd.Width;

            // Create takes left, top, right and bottom edges instead of a width and height.
            int bottom = Top+Height;
            int right = Left+Width;

            var g = COSDManager.manager.GetVideoWindow();
            if (g != null)
            {
                // Without a video window m_ID stays zero, and later draw and show calls do
                // nothing.
                m_ID = MeldaTraExtAPI.OSD.Create(g.ID.UnsafeID, Left, Top, right, bottom, IsRadioMode(), Name, transp, GetOsdWindowID());
            }

            if( m_ID != IntPtr.Zero)    
                MeldaTraExtAPI.OSD.Show( m_ID, Visible);
            
        }

        public void UpdateStartedTime() { m_ShowedTime = DateTime.UtcNow; }
        private void BaseOsdForm_Load(object sender, EventArgs e)
        {
            UpdateStartedTime();
            // Exceptions from setup are caught so Load completes; the form can then be left
            // without an overlay.
            try { BaseOsdForm_Load2(); } catch { }
        }

        protected virtual void BeforeDrawOSD(Bitmap bmp) { }
        protected virtual bool IsNeedScaleOSDtoMaxResolution() { return true; }

        void BaseOsdForm_DrawOSD(DrawOSDEventArgs e)
        {
            try
            {
                // Drawing is skipped when there is no overlay or video window, or while the main
                // window's style is changing.
                if (m_ID != IntPtr.Zero && COSDManager.manager.GetVideoWindow() != null && !COSDManager.manager.bMainWindowStyleChanging)
                {
                    BeforeDrawOSD(e.Bitmap);
                    // The bitmap is locked in its own pixel format so that Scan0 points at raw
                    // pixels for the native call; UnlockBits must follow.
                    System.Drawing.Imaging.BitmapData data = e.Bitmap.LockBits(new Rectangle(0, 0, e.Bitmap.Width, e.Bitmap.Height), ImageLockMode.ReadOnly, e.Bitmap.PixelFormat);
                    // Left and Top are passed on every draw, so the overlay follows the form's
                    // position.
                    m_bShowedOK = MeldaTraExtAPI.OSD.Draw2(m_ID, data.Width, data.Height, data.Scan0, Left, Top, IsNeedScaleOSDtoMaxResolution());
                    e.Bitmap.UnlockBits(data);
                }
            }
            catch { }
        }

        // OnDrawOSD
        private void BaseOsdForm_DrawOSD(object sender, DrawOSDEventArgs e)
        {
            if( m_bReadyForRendering)
                BaseOsdForm_DrawOSD(e);
        }

        private void BaseOsdForm_FormClosed2()
        {
            if( m_ID != IntPtr.Zero)
            {
                // Destroy is called only while a video window exists, but the handle is cleared
                // either way.
                if( COSDManager.manager.GetVideoWindow() != null)
                    MeldaTraExtAPI.OSD.Destroy( m_ID);
            }
            m_ID = IntPtr.Zero;
        }
        // Form Closed
        private void BaseOsdForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            try { BaseOsdForm_FormClosed2(); ; } catch { }
        }

        private void BaseOsdForm_VisibleChanged2()
        {
            if( m_ID == IntPtr.Zero) return;
            if( COSDManager.manager.GetVideoWindow() == null) return;

            MeldaTraExtAPI.OSD.Show( m_ID, Visible);
            // Redraws after the window becomes visible so the overlay shows current content.
            if( Visible) RaiseDrawOSD("VisibleChange");
        }

        // Visability changed
        private void BaseOsdForm_VisibleChanged(object sender, EventArgs e)
        {
            try { BaseOsdForm_VisibleChanged2(); } catch { }
        }
        
        #endregion

        #region OSDForm Class
        /// <summary>
        /// Resets the auto-hide timer and syncs overlay visibility; overrides refresh their content
        /// and then call this.
        /// </summary>
        public virtual void UpdateInformation()
        {
            UpdateStartedTime();
            if( m_ID != IntPtr.Zero && COSDManager.manager.GetVideoWindow() != null)
            {
                MeldaTraExtAPI.OSD.Show( m_ID, Visible);
            }
        }

        /// <summary>
        /// By default no remote-control key is consumed.
        /// </summary>
        public virtual bool SendRcKey(CPC.Actions.BaseAction.EOsdKeys key)
        {
            return false;
        }
        public virtual bool IsRequestClose(DateTime now, TimeSpan visible_time)
        {
            // Example: shown at t, with visible_time 5 s and now t+6 s, this returns true; it
            // always returns false when auto-hide is off.
            return IsAutoHideMode() && ( m_ShowedTime + visible_time ) < now;
        }

        public BaseAction GetAction()
        {
            return m_FromAction;
        }

        public void SetAction(BaseAction action)
        {
            m_FromAction = action;
        }

        bool IOSDWindowPropertiresForHelper.IsVisible() { return IsOsdShowed(); }
        #endregion
    }
}
