namespace Providers.Satellite.TranspondersBase
{
	/// <summary>One list of the transponder base.</summary>
	public class ListInfo
	{
		public CTransponderListID m_ID;
		public string Caption;

		public ListInfo(CTransponderListID id, string caption)
		{
			m_ID = id;
			Caption = caption;
		}
	}
}
