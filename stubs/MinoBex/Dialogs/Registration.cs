// Stand-in for the engine's registration (licence) block of the old engine wrapper: there is
// no registration here. Get reports an unregistered engine and every key is refused.
namespace MinoBex.Dialogs
{
	public enum EResult { _OK = 0, _Error }

	public class Registration
	{
		public string m_Name;
		public string m_Key;
		public string m_HardwareID;
		public bool m_bRequestName;
		public int m_TrialDays;
		public ELicenceType m_LicenceType = ELicenceType.Unknown;
		public ERegistrationState m_State = ERegistrationState._Unregistered;
		public EResult m_Result;

		public static Registration Get() { return new Registration(); }

		/// <summary> always refused </summary>
		public bool Set()
		{
			m_Result = EResult._Error;
			return false;
		}
	}
}
