// Stand-in for the old engine wrapper's device id (014_MinoBex native half): device dll id,
// sub id and tuner type, as the stand-in engine's one device reports them.
namespace MinoBex
{
	public struct CDeviceID
	{
		public ETunerTypes m_Type;
		public int m_DllID;
		public int m_SubID;

		/// <summary> 0 when the same device </summary>
		public int Compare2(CDeviceID d)
		{
			if (m_DllID != d.m_DllID) return m_DllID < d.m_DllID ? -1 : 1;
			if (m_SubID != d.m_SubID) return m_SubID < d.m_SubID ? -1 : 1;
			return 0;
		}
	}
}
