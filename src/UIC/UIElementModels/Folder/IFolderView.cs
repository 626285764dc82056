/*
 * Folder field view contract extending IBaseUIElemetView, with the folder held as a string.
 */
namespace UIC.UIElementModels.Folder
{
    public interface IFolderView : IBaseUIElemetView
    {
        void SetCaption(string s);
        void SetTooltip(string s);
        void SetValue(string s);
        string GetValue();
        void SetEnabled(bool en);
    }
}
