using System.Windows.Forms;
using UIC.LeftSide;
using UIC.RightSide;

namespace ElmeVex.CD.UICWrapper
{
    /// <summary>
    /// A not-modal window showing one UIC dialog panel (and the right side of its mode, if any).
    /// </summary>
    class UicNotModalForm : NotModalFormBase
    {
        readonly ELeftSideMode _Mode;
        readonly ERightSideMode _Right;

        public UicNotModalForm(ELeftSideMode mode, ERightSideMode right = ERightSideMode.NoneNone)
        {
            _Mode = mode;
            _Right = right;
        }

        protected override Form CreateForm()
        {
            return new UicDialogWrapperForm(_Mode, null, _Right);
        }
    }
}
