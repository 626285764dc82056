// Stand-in for the old engine wrapper's codec filter id (014_MinoBex native half); the
// stand-in engine has no codec filters, so only the empty id exists.
namespace MinoBex
{
	public struct CDsFilterID
	{
		public static CDsFilterID Null() { return new CDsFilterID(); }
	}
}
