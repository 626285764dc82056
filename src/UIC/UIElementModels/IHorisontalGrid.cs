/*
 * Grid exposing its left and right columns as separate IGroup containers.
 */
namespace UIC.UIElementModels
{
	public interface IHorisontalGrid
	{
		IGroup IGroup_GetLeftParent();
		IGroup IGroup_GeRightParent();
	}
}
