/*
 * Keeps an in-memory cache of EPG events grouped by channel, filled by the callback that
 * EPGStreamManager calls with each record. Init enables the stream only when the cache option is
 * on. EnableEpgDialog registers a dialog callback for one channel, enabling the stream for the
 * dialog's lifetime if caching is off, and hands back that channel's cached list. The
 * parameterless overload disables that temporary stream and drops the callback. Init must run
 * first, since it stores the form the stream is enabled with.
 */
namespace ElmeVex
{
	//CEpgCacheClass
	class CEpgCacheClass
	{
		/////////////////////////////////////////////////////////////
        //локальные типы

        private class EpgCacheChannel
        {
            public MinoBex.CChannelID m_ChannelID = new MinoBex.CChannelID();
            public System.Collections.ArrayList m_Events = new System.Collections.ArrayList();

            /// <summary>
            /// Events are matched on m_Time alone: a match is overwritten in place via AssignEvent
            /// and yields false, otherwise the event is appended and yields true.
            /// </summary>
            public bool AddNewEvent(MinoBex.CEPGEvent2 new_ev)
            {
                foreach (MinoBex.CEPGEvent2 ev in m_Events)
                {
                    if (ev.m_Time == new_ev.m_Time)
                    {
                        ev.AssignEvent(new_ev);
                        return false; 
                    }
                }
                m_Events.Add(new_ev);
                return true;
            }
        };


        /////////////////////////////////////////////////////////////
        //локальные переменные

        public static CEpgCacheClass m_EpgCache = new CEpgCacheClass();

        private System.Collections.ArrayList m_Channels = new System.Collections.ArrayList();

        private System.Windows.Forms.Form m_MainForm;

        /////////////////////////////////////////////////////////////
        //private методы
        private EpgCacheChannel FindChannel(MinoBex.CChannelID channel_id)
        {
            // Linear scan; CompareID returning 0 means the IDs match, and null means the channel
            // has no cache entry yet.
            foreach (EpgCacheChannel ch in m_Channels)
            {
                if (ch.m_ChannelID.CompareID(channel_id) == 0)
                {
                    return ch;
                }
            }
            return null;
        }

        private void AddNewEvent(MinoBex.CChannelID channel_id, MinoBex.CEPGEvent2 ev)
        {
            // The dialog is notified before the cache option is checked, so it still receives live
            // events when caching is disabled.
            if (m_EpgDialogEvent != null)
            {
                if ( channel_id.CompareID(m_EpgDialogChannelID) == 0 )
                {
                    m_EpgDialogEvent(channel_id, ev);
                }
            }

            if (COptionsClass.o.m_bEnableEpgCache == false)
            {
                return;
            }

            EpgCacheChannel cch = FindChannel(channel_id);

            if (cch == null)
            {
                cch = new EpgCacheChannel();
                // Stores the caller's channel_id reference, replacing the default object from the
                // field initializer.
                cch.m_ChannelID = channel_id;
                m_Channels.Add(cch);
            }
            cch.AddNewEvent(ev);
        }

        /////////////////////////////////////////////////////////////
        //public методы
        public bool Init(System.Windows.Forms.Form main_wnd)
        {
            m_MainForm = main_wnd;
            if (COptionsClass.o.m_bEnableEpgCache == true)
            {
                MinoBex.EPGStreamManager.Enable(main_wnd, AddNewEvent);
            }
            return true;
        }

        public void Done()
        {
            MinoBex.EPGStreamManager.Disable();
        }


        /////////////////////////////////////////////////////////////
        //временные методы
        private MinoBex.EPGStreamManager.COnEpgRecordUpdate m_EpgDialogEvent = null;
        private MinoBex.CChannelID m_EpgDialogChannelID;

        public System.Collections.ArrayList EnableEpgDialog(MinoBex.EPGStreamManager.COnEpgRecordUpdate ev, MinoBex.CChannelID channel_id)
        {
            m_EpgDialogChannelID = channel_id;

            m_EpgDialogEvent = ev;

            if (COptionsClass.o.m_bEnableEpgCache == false)
            {
                // Only needed when caching is off, because otherwise Init has already enabled the
                // stream.
                MinoBex.EPGStreamManager.Enable(m_MainForm, AddNewEvent);
            }

            EpgCacheChannel cch = FindChannel(channel_id);

            if (cch != null)
            {
                // Returns the cache's own list, so later AddNewEvent calls change what the caller
                // holds.
                return cch.m_Events;
            }
            return null;
        }

        public void EnableEpgDialog()
        {
            // Mirrors the check in the other overload, so a stream started by Init keeps running.
            if (COptionsClass.o.m_bEnableEpgCache == false)
            {
                MinoBex.EPGStreamManager.Disable();
            }
            m_EpgDialogEvent = null;
        }
        /////////////////////////////////////////////////////////////
        //события

        //событие переключения канала
        public void OnChangeChannel(MinoBex.CChannel channel)
        {
            // Empties the cache for every channel, not only the one being left.
            m_Channels.Clear();
        }

	}
}
