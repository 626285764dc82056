/*
 * Lets callers refresh a dialog, read its left-side mode, and close it.
 */
using System.Windows.Forms;

namespace ElmeVex.CD.UICWrapper;

public interface IBaseUicDialog
{
    void RefreshData();
    UIC.LeftSide.ELeftSideMode GetLeftSizeMode();
    void Close(DialogResult result);
}
