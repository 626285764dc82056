using System.Windows.Forms;
using ElmeVex;

namespace ElmeVex
{
    /// <summary>
    /// This is the base class that all OSD Windows Helpers are derived from
    /// </summary>
    abstract partial class OSDWindowHelper
    {
        /// <summary>
        /// This returns the name of the window
        /// </summary>
        /// <returns></returns>
        abstract public string GetName();
        /// <summary>
        /// This function will attempt to create a form, returns false if unsuccessful
        /// </summary>
        /// <returns></returns>
        abstract public bool CreateForm();
        /// <summary>
        /// Returns false, leaving IsFormCreated false, when CreateForm fails or leaves m_Form null.
        /// </summary>
        public bool CreateOSDForm()
        {
            if (CreateForm())
            {
                // CreateForm can return true without assigning m_Form, so the reference is checked
                // here.
                if (m_Form == null) return false;
                OSDHelize();
                // Set only after OSDHelize, so IsFormCreated never reports a form that was not
                // prepared.
                m_IsFormCreated = true;
                return true;
            }
            return false;
        }
        /// <summary>
        /// Reference to the form
        /// </summary>
        protected Form m_Form = null;
        /// <summary>
        /// If false then the OSD form has not been created
        /// </summary>
        private bool m_IsFormCreated = false;

        public Form Form
        {
            get { return m_Form; }
        }

        /// <summary>
        /// We need to know that the FORM has been created
        /// </summary>
        public bool IsFormCreated
        {
            get { return m_IsFormCreated; }
        }
    }
#if DUPLICATE // built nowhere: helper of OSDMainDialogForm, a form of no version (the copy in OSDWindowHelper_OSDMainDialogForm.cs is out too)
    class OSDWindowHelper_OSDMainDialogForm : OSDWindowHelper
    {
        public override string GetName()
        {
            return "OSDMainDialog";
        }


        /// <summary>
        /// Each call replaces m_Form with a new dialog.
        /// </summary>
        public override bool CreateForm()
        {
            m_Form = new OSDMainDialogForm();
            return true;
        }
    }
#endif
}
