/*
 * Delays the channel caption OSD until a set time after the last channel change. OnChannelChange
 * stamps the time, OnTimer shows the caption once the delay has passed, and OnVisibleChange shows
 * any pending caption right away. DateTime.MinValue in m_LastChannelChange marks that no caption
 * is pending.
 */
using System;
using ProgDvbNet.Skins;
using ProgDvbNet.WinForms;
using System.Windows.Forms;

namespace ElmeVex
{
    class OSDWindowHelper_ChannelCaption : OSDWindowHelper
    {
        static OSDWindowHelper_ChannelCaption()
        {
            // The delay is in milliseconds and is shared by all instances.
            m_osdCaptionDelay = 1500;
        }
        public OSDWindowHelper_ChannelCaption()
        {
            m_LastChannelChange = DateTime.MinValue;
        }

        public void OnChannelChange()
        {
           // With a delay of zero the caption appears at once. OnTimer then ignores the stored
           // time because it requires a delay above zero.
           if (m_osdCaptionDelay == 0)
            {
                DvbManager.manager.osdCaption.Show(null);
            }
            m_LastChannelChange = DateTime.Now;
        }
        public void OnTimer()
        {
            // The 1500 ms delay becomes TimeSpan(0,0,0,1,500), that is 1 s and 500 ms.
            if (m_LastChannelChange != DateTime.MinValue &&
                m_osdCaptionDelay>0 &&
                DateTime.Now-m_LastChannelChange>=new TimeSpan(0,0,0,m_osdCaptionDelay/1000, m_osdCaptionDelay%1000))
            {
                DvbManager.manager.osdCaption.Show(null);
                m_LastChannelChange = DateTime.MinValue;
            }
        }
        public void OnVisibleChange()
        {
            if (m_LastChannelChange != DateTime.MinValue)
            {
            // The caption is suppressed while GetFormThatCanRemote returns a form, but the pending
            // state is cleared either way.
            if (DvbManager.manager.GetFormThatCanRemote() == null)
            {
                DvbManager.manager.osdCaption.Show(null);
            }
                m_LastChannelChange = DateTime.MinValue;
            }
        }

        /// <summary>
        /// OSD name
        /// </summary>
        /// <returns>OSD name</returns>
        public override string GetName() { return Messages.MsgID(Messages.MsgIDs.tvChannelCaptionOSD); }
        /// <summary>
        /// Create new Form for this OSD
        /// </summary>
        /// <returns>true if form created</returns>
        public override bool CreateForm()
        {
            m_Form = new OSDChannelCaptionForm();
            return true;
        }
        
    }
}
