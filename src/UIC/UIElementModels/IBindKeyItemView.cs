/*
 * View for a key-binding row: one caption plus value strings by index.
 */
namespace UIC.UIElementModels
{
	public interface IBindKeyItemView
	{
		void SetCaption(string s);
		void SetValue(int index, string s);
	}	
}
