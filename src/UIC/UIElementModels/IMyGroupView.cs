/*
 * View that exposes its IGroup container and can remove all its children.
 */
namespace UIC.UIElementModels
{
	public interface IMyGroupView
	{
		IGroup IMyGroupView_GetGroup();
		void IMyGroupView_RemoveAll();
	}
}
