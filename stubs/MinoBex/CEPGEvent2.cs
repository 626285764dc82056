// Stand-in for the old engine wrapper's EPG event (014_MinoBex native half): one telecast with
// its caption and description in one language.
using System;

namespace MinoBex
{
	public class CEPGEvent2 : IDisposable
	{
		string _Caption, _Description;

		public DateTime m_Time;
		public DateTime m_UtcTime;
		public TimeSpan m_Duration;
		public CLanguageID m_LanguageID;
		public uint m_Content;
		public bool m_bCrypted;
		public sbyte m_ParentControl;
		public bool m_bIsClip;
		public int m_TID;
		public int m_NID_SourceID;

		public CEPGEvent2(string caption, string description)
		{
			_Caption = caption;
			_Description = description;
		}

		public void AssignEvent(CEPGEvent2 e)
		{
			_Caption = e._Caption; _Description = e._Description;
			m_Time = e.m_Time; m_UtcTime = e.m_UtcTime; m_Duration = e.m_Duration;
			m_LanguageID = e.m_LanguageID; m_Content = e.m_Content; m_bCrypted = e.m_bCrypted;
			m_ParentControl = e.m_ParentControl; m_bIsClip = e.m_bIsClip; m_TID = e.m_TID; m_NID_SourceID = e.m_NID_SourceID;
		}

		public string GetCaption() { return _Caption; }
		public string GetDescription() { return _Description; }

		public void Dispose() { }
	}
}
