/*
 * Connects the record statistic OSD form to the shared helper base, with its name taken from the
 * engine's OSD window enum.
 */
using ProgDvbNet.Forms;
using ProgDvbNet.Helpers;
using EngineApiWrapper;

namespace ElmeVex;

class OSDWindowHelper_OSDRecordStatisticForm : OSDWindowHelper_Base
{
    public override string GetName()
    {
        return EngineApiHelper.GetOSDMainFormName(EEngineOSDWindow.OSDRecordStatisticForm);
    }
    public override bool CreateForm()
    {
        // The new form goes into the inherited field, and this method always returns true, so it
        // never reports a failed creation.
        m_Form = new OSDRecordStatisticForm();
        return true;
    }
    public override bool IsNeedThisKey(EKeys key)
    {
        return
            key == EKeys.KEY_CURSORDOWN ||
            key == EKeys.KEY_CURSORLEFT ||
            key == EKeys.KEY_CURSORRIGHT ||
            key == EKeys.KEY_CURSORUP ||
            key == EKeys.KEY_SELECT;
    }
}
