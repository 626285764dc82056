/*
 * Supplies the new main dialog form as a non-modal window, giving its name and creating its form
 * on request.
 */
using System;

// ReSharper disable once CheckNamespace

namespace ElmeVex
{
    class OSDWindowHelper_OSDNewMainDialogForm : OSDWindowHelper.NonModalFormWindow
    {
        #region overrides
        /// <inheritdoc />
        public override String GetName()
        {
            return (String)"DialogueWindow";
        }

        /// <inheritdoc />
        public override Boolean CreateForm()
        {
            // Each call replaces the inherited field's form with a new instance.
            this.m_Form = new OSDNewMainDialogForm();

            return (Boolean)true;
        }
        #endregion
    }
}
