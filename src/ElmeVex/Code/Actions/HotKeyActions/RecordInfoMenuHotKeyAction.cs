/*
 * Hot-key action that takes its behaviour from the base class except ShowDialog, which opens
 * RecordClipParamsForm for the given record process.
 */
using ElmeVex.Code;
using System.Windows.Forms;
using UIC.Actions.MenuHotKeysActions;

namespace ElmeVex.Code.Actions.HotKeyActions
{
    public class RecordInfoMenuHotKeyAction : UicRecordInfoMenuHotKeyAction
    {

        public RecordInfoMenuHotKeyAction()
            : base()
        {
        }

        public override void ShowDialog(BaseEngine.RecordProcessID id)
        {
            // The form is shown modally over the main form and disposed once it closes.
            using (RecordClipParamsForm f = new RecordClipParamsForm(id))
                f.ShowDialog(MainForm._m);
        }
    }

}
