/*
 * Signal level view contract that takes text, or two integers with a visibility flag.
 */
namespace UIC.UIElementModels.Scanner
{
    public interface IScanerSignalLevelView
    {
        void SetValueText(string s);
        void SetVisible(bool v);
        void SetValue(int value, int lockedOrMinus, bool visble);

    }
}
