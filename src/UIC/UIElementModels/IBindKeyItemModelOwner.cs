/*
 * Owner contract called with an action, key code and string to clear conflicts.
 */
using UIC.Actions;

namespace UIC.UIElementModels
{
	public interface IBindKeyItemModelOwner
	{
		void ClearForConflicts(BaseAction ac, MyKeycode key, string rc);
	}	
}
