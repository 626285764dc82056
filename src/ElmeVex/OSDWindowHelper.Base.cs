using System.Drawing;
using System.Windows.Forms;
using CPC.Actions;

namespace ElmeVex
{
    /// <summary>
    /// Showing, hiding and key filtering of the helper's OSD form (see OSDWindowHelper.FormCreation.cs).
    /// </summary>
    public abstract partial class OSDWindowHelper
    {
        protected OSD2.OSD2BaseWindow _OSD2Window = null;

        public virtual bool CreateOsd2Form() { return false; }

        /// <summary>Keys the open form takes from the remote; none by default.</summary>
        public virtual bool IsNeedThisKey(BaseAction.EOsdKeys key) { return false; }

        /// <summary>A closed form is dropped, so the next Show creates a new one.</summary>
        void OSDHelize()
        {
            Form f = m_Form;
            f.FormClosed += delegate
            {
                if (m_Form == f)
                {
                    m_Form = null;
                    m_IsFormCreated = false;
                }
            };
        }

        /// <summary>Creates the form on first use and shows it; the bound action stays. The form stands
        /// in for the native overlay, so its overlay place (Left, Top) counts from the current video panel
        /// (from the screen's top-left without one).</summary>
        public void Show()
        {
            if (!m_IsFormCreated && !CreateOSDForm()) return;
            var w = m_Form as IOSDWindowPropertiresForHelper;
            if (w != null) w.UpdateInformation();
            if (m_Form.Visible) return;
            // An OSD2 window takes its own bounds in the OSD area, measured as the overlay's draw does.
            (m_Form as OSD2.OldRenderingOSDForm)?.RaiseDrawOSD("Show");
            Rectangle video = VideoPanels.Manager._m?.GetMainDisplayRectangle() ?? Rectangle.Empty;
            m_Form.StartPosition = FormStartPosition.Manual;
            m_Form.Location = new Point(video.Left + m_Form.Left, video.Top + m_Form.Top);
            m_Form.Show();
        }

        /// <summary>Shows the form bound to the action (null: none).</summary>
        public void Show(BaseAction act)
        {
            if (!m_IsFormCreated && !CreateOSDForm()) return;
            var w = m_Form as IOSDWindowPropertiresForHelper;
            if (w != null) w.SetAction(act);
            Show();
        }

        public bool IsVisible { get { return m_Form != null && m_Form.Visible; } }

        /// <summary>The form is closed: forms take their mode and show time when made (number entry, OSD2 windows).</summary>
        public virtual void Hide()
        {
            if (m_Form != null && m_Form.Visible) m_Form.Close();
        }
    }
}
