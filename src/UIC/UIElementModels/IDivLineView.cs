/*
 * View for a dividing line; its only operation is showing or hiding.
 */
namespace UIC.UIElementModels
{
	public interface IDivLineView
	{
		void IDivLineView_SetVisible(bool v);
	}
}
