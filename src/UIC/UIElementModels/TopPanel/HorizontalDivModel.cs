/*
 * Model that creates a horizontal divider view through the view factory and forwards visibility
 * changes to it.
 */
namespace UIC.UIElementModels.TopPanel
{
	/////////////////////////////////////////
	public class HorizontalDivModel
	{
		IHorizontalDivView			_View;

		/////////////////////////////////////////
		public HorizontalDivModel(IGroup group, double widthOrMinus)
		{
			_View = UIElementModelsViewCreator.Factory.CreateHorizontalDivView(group, widthOrMinus);
		}

		/////////////////////////////////////////
		public HorizontalDivModel(IGroup group)
		{
			// Same as the other constructor with widthOrMinus set to -1.
			_View = UIElementModelsViewCreator.Factory.CreateHorizontalDivView(group, -1);
		}

		///////////////////////////////////////////
		public void SetVisible(bool v)
		{
			_View.IHorizontalDivView_SetVisible(v);
		}

	}
}
