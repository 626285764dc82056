/*
 * Plain data holders with public fields and no logic: a status object keeps a list of transponder
 * entries, each entry keeps a list of open channels, and each open channel keeps an array of
 * record file entries.
 */
using System;
using System.Collections.Generic;

namespace MinoBex
{
    public class CBuffersStatus
    {
        public bool m_bPerChannelMode;
        public bool m_bIsSyncRecord;
        public int m_CurrentTransponder;
        /// <summary>
        /// No field has an initializer, so this list stays null until a caller assigns it.
        /// </summary>
        public List<CTranponderBufferStatus> m_Transponders;

        public class CTranponderBufferStatus
        {
            public long m_TransponderDeviceID;
            public int m_BufferUsage10000;
            public long m_TimeShiftBufferSize;
            public int m_BufferingSizeInKBytes;
            public DateTime m_UtcStartTime;
            public int m_CacheSize;
            public int m_CacheUsage100;
            public int m_CacheErrors;
            public BaseTypes.Channel m_TransponserParams;
            /// <summary>
            /// Also null until assigned, like the outer list.
            /// </summary>
            public List<COpenChannel> m_OpenChannels;
            
            /// <summary>
            /// Declared inside the transponder class, but COpenChannel is the only shown type that
            /// uses it.
            /// </summary>
            public class RecordFileInfo
            {
                public BaseEngine.RecordProcessID m_RecordCursorID;
                public DateTime m_UtcStartTime;
                public string m_FileName;
                public long m_Size;
            };

            public class COpenChannel
            {
                public BaseEngine.GraphID m_GraphID;
                public int m_SID;
                public RecordFileInfo[] m_RecordInfos;
                public int m_BufferUsage10000;
                public DateTime m_UtcStartTime;
            };
        };
    };
}
