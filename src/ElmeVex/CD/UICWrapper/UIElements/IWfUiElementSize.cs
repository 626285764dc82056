/*
 * Declares a size update that takes a top position and returns an integer.
 */
namespace ElmeVex.CD.UICWrapper.UIElements
{
    interface IWfUiElementSize
    {
        int IWfUiElementSize_UpdateSize(int top);
    }
}
