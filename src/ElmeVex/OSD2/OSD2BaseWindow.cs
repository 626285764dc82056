/*
 * Abstract base for OSD windows: subclasses measure and draw, while the base relays redraw
 * requests to an owner form and decides auto-hide closing from the time it was constructed.
 * Redraws are forwarded only after SetOSD2BaseWindowOwnerForm supplies an owner. The panel
 * callbacks are empty defaults.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using UIC.Helpers;
using UIC.OSD;

namespace ElmeVex.OSD2
{
    public abstract class OSD2BaseWindow : IBaseOSDPanel, IBaseBottomPanel
    {
        public abstract Rectangle MeasureFormBounds(Size formsize);
        public abstract void Draw(Graphics gr, Rectangle bounds, OSDClickRegions clickRegions);

        /// <summary>
        /// Null until set; redraw requests are silently dropped meanwhile.
        /// </summary>
        protected IOSD2BaseWindowOwnderForm m_OwnerForm = null;

        public virtual void SetOSD2BaseWindowOwnerForm(IOSD2BaseWindowOwnderForm ownerForm)
        {
            m_OwnerForm = ownerForm;
        }

        public virtual void UpdateInformation(Object param)
        {
            if (m_OwnerForm != null)
                m_OwnerForm.RaiseDrawOSD("UpdateInformation");
        }

        public void RaiseDrawOSD(String dbg)
        {
            if (m_OwnerForm != null)
                m_OwnerForm.RaiseDrawOSD(dbg);
        }

        public virtual bool IsPossibleForAutoHide() { return true; }

        /// <summary>Radio windows hide the other radio windows when shown.</summary>
        public virtual bool IsRadioWindows() { return true; }
        /// <summary>
        /// Overriding IsPossibleForAutoHide to false therefore also stops IsRequestClose from ever
        /// returning true.
        /// </summary>
        public virtual bool IsAutoHideMode() { return IsPossibleForAutoHide(); }

        /// <summary>An auto-hide window closes visible_time after it was shown.</summary>
        public virtual bool IsRequestClose(DateTime now, TimeSpan visible_time)
        {
            // Strictly later: shown at 10:00:00 with visible_time 5 s, now 10:00:05 gives false
            // and 10:00:06 gives true. Pass now in UTC to match _ShowedTime.
            return IsAutoHideMode() && _ShowedTime + visible_time < now;
        }
        /// <summary>
        /// Set once at construction; nothing here resets it.
        /// </summary>
        protected DateTime _ShowedTime = DateTime.UtcNow;

        public virtual Rectangle GetLastBonds()
        {
            return Rectangle.Empty;
        }

        #region IBaseOSDPanel and IBaseBottomPanel implementations
 
        public virtual void OnDestroy()
        {
        }

        public virtual void AfterCreate()
        {
        }

        public virtual void AfterSetChannel()
        {
        }

        public virtual void OnTimer()
        {
        }

        public bool IsTimeShiftVisible() { return false;}

        /// <summary>
        /// Not virtual; ProcessByGui is left unchanged.
        /// </summary>
        public bool OsdOnKeypress(UICKeyEventArgs args, ref bool ProcessByGui)
        {
            return false;
        }
        #endregion IBaseOSDPanel and IBaseBottomPanel implementations
    }
}
