/*
 * View contract that displays a state given as an integer step.
 */
namespace UIC.UIElementModels.Scanner
{
    public interface IScanerStateView
    {
        void SetValue(int step);
    }
}
