using System.Windows.Forms;
using UIC.LeftSide;

namespace ElmeVex.CD.UICWrapper
{
    /// <summary>
    /// A not-modal window showing one UIC dialog panel.
    /// </summary>
    class UicNotModalForm : NotModalFormBase
    {
        readonly ELeftSideMode _Mode;

        public UicNotModalForm(ELeftSideMode mode)
        {
            _Mode = mode;
        }

        protected override Form CreateForm()
        {
            return new UicDialogWrapperForm(_Mode, null);
        }
    }
}
