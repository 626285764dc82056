/*
 * Same helper for the list view: GetName returns the localized epgGuideList string, and CreateForm
 * stores a new OSDEpgListForm in m_Form, always returning true.
 */
using System.Windows.Forms;

namespace ElmeVex
{
    using com.dalderix.module;
    using com.dalderix.utils.ini;

    public class OSDWindowHelper_OSDEpgListForm : OSDWindowHelper
    {
        public override string GetName()
        {
            return ProgDvbApp.Strings.GetString("epgGuideList");
        }

        public override bool CreateForm()
        {
            m_Form = new OSDEpgListForm();
            return true;
        }
    }

		
}
