using System;
using System.IO;

namespace EPG.Data
{
    /// <summary>
    /// The guide channels of one device that share a data file; channels read their events from it on demand.
    /// </summary>
    public class EpgMagazineDevGroup
    {
        public bool m_bLastLoadInErrorResult;
        public DateTime _utcLoadFromTime = DateTime.MinValue;
        public string DatFileName;
        BinaryReader _Reader;

        public BinaryReader GetDatBinaryReader()
        {
            lock (this)
            {
                if (_Reader == null && DatFileName != null && File.Exists(DatFileName))
                    _Reader = new BinaryReader(File.OpenRead(DatFileName));
                return _Reader;
            }
        }
    }
}
