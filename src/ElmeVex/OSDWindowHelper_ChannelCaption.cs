/*
 * Shows the channel caption OSD banner after a channel change, either at once or after a delay.
 * TryInit subscribes once to a multi-channel manager graph-update event, whose handler calls
 * OnChangeChannel. In GUI or OSD2 mode that shows the banner immediately; otherwise it stores the
 * change time in m_LastChannelChange, where DateTime.MinValue means nothing is pending. OnTimer
 * shows a pending banner once m_osdCaptionDelay has passed, OnAfterRenderInit shows it as soon as
 * rendering is ready, and both then reset the timestamp. Both window-creation paths build an
 * OSD2ChannelCaptionWindow.
 */
using System;
using ElmeVex.OSD2;


namespace ElmeVex
{
    class OSDWindowHelper_ChannelCaption : OSDWindowHelper
    {
        /// <summary>
        /// Static, so it is shared by every instance. Zero shows the banner straight from
        /// OnChangeChannel and turns off the timer path, because OnTimer requires a positive value.
        /// </summary>
        static int m_osdCaptionDelay = 1500; // in ms

        /// <summary>
        /// Время последней смены канала
        /// </summary>
        DateTime m_LastChannelChange = DateTime.MinValue;


        public OSDWindowHelper_ChannelCaption()
        {

        }

        /// <summary>
        /// A false needShow, or the option being off, resets the timestamp and so cancels any
        /// banner still waiting to be shown.
        /// </summary>
        public void OnChangeChannel(bool needShow)
        {
            if (needShow && UIC.Options.bShowChannelInfoAfterSelectFromList)
            {
                if (CommonWin32.MeldaTraExtAPI.OSDSettings.IsGuiMode() || CPC.Engines.Settings.AVSettings.bProgDvbOsd2Mode)
                {
                    COSDManager.manager.osdCaption.Show(null);
                }
                else // может быть при запуске открытие не сразу, тогда отложим показ
                {
                    if (m_osdCaptionDelay == 0)
                        COSDManager.manager.osdCaption.Show(null);
                    // Records the change time so that OnTimer or OnAfterRenderInit can show the
                    // banner later.
                    m_LastChannelChange = DateTime.Now;
                }
            }
            else
            {
                m_LastChannelChange = DateTime.MinValue;
            }
        }


        public void OnTimer()
        {
            if (!CommonWin32.MeldaTraExtAPI.OSDSettings.IsGuiMode ()) // gui mode сразу показывается при смене канала тут не надо
            {
                if (UIC.Options.bShowChannelInfoAfterSelectFromList)
                {
                    if (m_LastChannelChange != DateTime.MinValue)
                    {

                        // The millisecond delay is split into seconds and a remainder, so 1500
                        // becomes TimeSpan(0,0,0,1,500), which is 1.5 seconds after the recorded
                        // change.
                        if (m_osdCaptionDelay > 0
                            && (DateTime.Now - m_LastChannelChange) >= new TimeSpan(0, 0, 0, m_osdCaptionDelay / 1000, m_osdCaptionDelay % 1000)
                            )
                        {
                            COSDManager.manager.osdCaption.Show(null);
                            m_LastChannelChange = DateTime.MinValue;
                        }
                    }
                }
            }
        }


        public void TryInit()
        {
            // the video panels manager (VideoPanels.Manager) is the UIC multi-channel manager
            if (UIC.MultiChannel.MultiChannelManagerBase._mBase != null)
            {
                // The flag stops the handler from being added twice, which would call
                // OnChangeChannel twice per update. Until _mBase exists nothing is hooked, and
                // OnAfterRenderInit retries the call.
                if (!_bInited)
                {
                    _bInited = true;

                    UIC.MultiChannel.MultiChannelManagerBase._mBase.OnUpdateCurrentGraph0
                        += new UIC.MultiChannel.MultiChannelManagerBase.OnUpdateCurrentGraphHandler(G_MultiChannelManagerBase_OnUpdateCurrentGraph2);
                }
            }
        }

        public void OnAfterRenderInit()
        {
            TryInit();
            if (!CommonWin32.MeldaTraExtAPI.OSDSettings.IsGuiMode ())
            {
                CPC.UILog.Log("4");
                try
                {
                    if (m_LastChannelChange != DateTime.MinValue)
                    {
                        // The banner is skipped while a dialog form is open or the option is off,
                        // but the pending state is still cleared.
                        if (COSDManager.manager.GetDialogForm() == null && UIC.Options.bShowChannelInfoAfterSelectFromList)
                            COSDManager.manager.osdCaption.Show(null);
                        m_LastChannelChange = DateTime.MinValue;
                    }
                }
                catch (Exception e)
                {
                    CPC.UILog.Log("AfterRenderInit Crash! " + e.ToString());
                }
                CPC.UILog.Log("4.1"); ;
            }
        }


        public override string GetName()
        {
            return "OSDChannelCaption";
        }



        public override bool CreateForm()
        {
            // The classic OSDChannelCaptionForm (old engine) is out of the build: both modes use the OSD2 banner.
            OSD2ChannelCaptionWindow osd2wnd = new OSD2ChannelCaptionWindow();
            // Wraps the OSD2 window in an OldRenderingOSDForm host and then links the window back
            // to that host as its owner.
            m_Form = new OldRenderingOSDForm(osd2wnd);
            osd2wnd.SetOSD2BaseWindowOwnerForm(m_Form as OldRenderingOSDForm);
            return true;
        }


        public override bool CreateOsd2Form()
        {
            _OSD2Window = new OSD2ChannelCaptionWindow();
            return true;
        }


        public override void Hide()
        {
            base.Hide();
        }

        bool _bInited = false;

        private void G_MultiChannelManagerBase_OnUpdateCurrentGraph2(BaseEngine.GraphDescription graphDescr)
        {
            // External, EPGtime and Embedded graphs pass false, so they never show the caption and
            // they cancel a pending one.
            OnChangeChannel(!(graphDescr.m_Type == BaseEngine.GraphDescription.EType.External
                || graphDescr.m_Type == BaseEngine.GraphDescription.EType.EPGtime
                || graphDescr.m_Type == BaseEngine.GraphDescription.EType.Embedded)
                );
        }

    }
}
