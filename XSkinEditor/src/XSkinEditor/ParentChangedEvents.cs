/*
 * Declares the handler signature for parent-change notifications, which receive
 * ControlParentChangedEventArgs.
 */
using System.Windows.Forms;

namespace XSkinEditor
{
    public delegate void ControlParentChangedEventHandler(object sender, ControlParentChangedEventArgs args);
}
