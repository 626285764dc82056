/*
 * Two OSD window helpers, each giving a name, creating its form and choosing which remote-control
 * keys that form takes. The main dialog helper leaves the key choice to manager.osdMainDialog,
 * while the EPG reminder helper accepts a fixed set of keys.
 */
using System;
using System.Windows.Forms;
using DaldeRix.Skins;
using EngineInterface;

namespace ElmeVex
{
	/// <summary>
	/// OSDWindowHelper_OSDNewSmallMainDialogForm.
	/// </summary>
    class OSDWindowHelper_OSDNewSmallMainDialogForm : OSDWindowHelper
    {
        public override String GetName()
        {
            return "OSDNewSmallMainDialogForm";
        }

        public override Boolean CreateForm()
        {
            // The new form is stored in the inherited m_Form field, and returning true reports
            // that creation succeeded.
            m_Form = new OSDNewSmallMainDialogForm();
            return true;
        }

        public override Boolean IsNeedThisKey(EKeys key)
        {
            return manager.osdMainDialog.IsNeedThisKey(key);
        }

    }

    /// <summary>
	/// OSDWindowHelper_OSDEpgReminderForm.
	/// </summary>
    class OSDWindowHelper_OSDEpgReminderForm : OSDWindowHelper
    {
        public override String GetName()
        {
            return "OSDEpgReminderForm";
        }

        public override Boolean CreateForm()
        {
            m_Form = new OSDEpgReminderForm();
            return true;
        }

        public override Boolean IsNeedThisKey(EKeys key)
        {
            // Only escape, delete, OK, up and down are claimed, and every other key returns false.
            return (key == EKeys.KEY_ESCAPE || key == EKeys.KEY_DELETE || key == EKeys.KEY_OK ||
                    key == EKeys.KEY_UP || key == EKeys.KEY_DOWN);
        }
    }
}
