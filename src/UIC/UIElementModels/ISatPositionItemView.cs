/*
 * Item view contract that pairs caption text with an integer alias value, which can be read back
 * and set again.
 */
namespace UIC.UIElementModels
{
    public interface ISatPositionItemView
    {
        void ISatPositionItemView_SetText(int alias, string caption);
        int ISatPositionItemView_GetAliasValue();

        void ISatPositionItemView_SetAliasValue(int v);
    }

}
