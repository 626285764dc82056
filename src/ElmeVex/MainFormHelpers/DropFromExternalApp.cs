/*
 * Opens files dragged onto the main form from other applications: drag-enter accepts only file
 * lists the open-files manager supports, and drop hands that list to the manager with the main
 * form as dialog owner.
 */
using System.Linq;

namespace ElmeVex.MainFormHelpers
{
    class DropFromExternalApp
    {
        public DropFromExternalApp(MainForm f)
        {
            f.AllowDrop = true;
            f.DragEnter += F_DragEnter;
            f.DragDrop += F_DragDrop;
        }

        string FORMAT_NAME => System.Windows.Forms.DataFormats.FileDrop;

        void F_DragDrop(object sender, System.Windows.Forms.DragEventArgs e)
        {
            var f = e.Data.GetFormats();
            var fn = e.Data.GetData(FORMAT_NAME) as string[];
            UIC.Managers.OpenFilesManager.Do(new CPC.PEWrapper.DialogOwner(MainForm._m), fn);
        }

        void F_DragEnter(object sender, System.Windows.Forms.DragEventArgs e)
        {
            var f = e.Data.GetFormats();
            // Effect stays None unless a supported file list is present, so Windows Forms refuses
            // the drop and F_DragDrop is not raised.
            if (f.Contains(FORMAT_NAME))
            {
                var fn = e.Data.GetData(FORMAT_NAME) as string[];
                if (UIC.Managers.OpenFilesManager.IsSupported(fn))
                    e.Effect = System.Windows.Forms.DragDropEffects.All;
            }
        }
    }
}
