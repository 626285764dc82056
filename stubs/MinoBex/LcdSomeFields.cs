// Stand-in for the old engine wrapper's front-panel display text block (014_MinoBex native half).
using System;

namespace MinoBex
{
	public class LcdSomeFields
	{
		public string m_Text;
		public DateTime m_UtcTime;
		public TimeSpan m_Duration;
	}
}
