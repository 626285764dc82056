/*
 * Minimal view contract: toggle visibility and react to a skin change.
 */
namespace UIC.UIElementModels
{
	public interface IBaseUIElemetView
	{
		void SetVisible(bool en);
		void OnSkinChanged();
	}	
}
