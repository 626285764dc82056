/*
 * Container of child objects with indexed access, per-index visibility, a parent lookup and
 * clearing.
 */
namespace UIC.UIElementModels
{
	public interface IGroup
	{
		void AddChild(object child);
		int AddStarChild(object child, bool toLastUsedItem = false);
		void SetVisible(int index, bool visible);
		object IGroup_GetParent();
		object IGroup_GetChild(int index);
		int GetChildCount();
		void ClearChilds();
	}
}
