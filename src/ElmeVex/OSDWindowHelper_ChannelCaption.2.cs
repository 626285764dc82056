/*
 * Shows the channel caption OSD after a channel change: at once in GUI mode or with a zero delay,
 * otherwise when OnTimerTick finds the delay elapsed or OnNewVideo comes first.
 * m_LastChannelChange holds the change time, and DateTime.MinValue means nothing is pending.
 */
using System.Windows.Forms;

namespace ElmeVex
{
    internal class OSDWindowHelper_ChannelCaption : OSDWindowHelper
    {
        public void ShowWindow()
            {
            if ( MinoBex.COSD.IsGuiMode () )
                {
                manager.osdCaption.Show ();
                }
            else
                {
                if ( m_osdCaptionDelay == 0 ) manager.osdCaption.Show ();
                // The time is stored even when the caption was just shown, so OnNewVideo may still
                // act on it.
                m_LastChannelChange = System.DateTime.Now;
                }
            }

        public void OnTimerTick ()
            {
            if ( !MinoBex.COSD.IsGuiMode () )
                {
                if ( m_LastChannelChange != System.DateTime.MinValue &&
                     m_osdCaptionDelay > 0 &&
                     (System.DateTime.Now - m_LastChannelChange) >= new System.TimeSpan ( 0, 0, 0, m_osdCaptionDelay / 1000, m_osdCaptionDelay % 1000 ) )
                    {
                    manager.osdCaption.Show ();
                    m_LastChannelChange = System.DateTime.MinValue;
                    }
                }
            }

        public void OnNewVideo ()
            {
            if ( !MinoBex.COSD.IsGuiMode () )
                {
                if ( m_LastChannelChange != System.DateTime.MinValue )
                    {
                    // A new video clears the pending change, but it shows the caption only when no
                    // other OSD window is active.
                    if ( manager.GetActiveOSDWindow () == null )
                        manager.osdCaption.Show ();
                    m_LastChannelChange = System.DateTime.MinValue;
                    }
                }
            }

        public override string GetName () { return "OSDChannelCaption"; }

        public override bool CreateForm ()
            {
            this.m_Form = new OSDChannelCaptionForm ();
            return true;
            }
        public OSDWindowHelper_ChannelCaption ()
            {
            m_LastChannelChange = System.DateTime.MinValue;
            }

        static OSDWindowHelper_ChannelCaption ()
            {
            // The static delay is shared by every instance.
            m_osdCaptionDelay = 1500;
            }
        }
    }
