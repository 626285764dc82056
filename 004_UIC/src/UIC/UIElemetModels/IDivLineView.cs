namespace UIC.UIElemetModels
{
	/// <summary>
	/// Divider line whose visibility can be set.
	/// </summary>
	public interface IDivLineView
	{
		void IDivLineView_SetVisible(bool v);
	}
}
