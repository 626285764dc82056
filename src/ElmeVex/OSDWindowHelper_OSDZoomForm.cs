/*
 * Connects the zoom OSD form to the shared helper base, naming it through the engine and creating
 * a new form instance.
 */
using ProgDvbNet.Forms;
using ProgDvbNet.Helpers;
using EngineApiWrapper;

namespace ElmeVex;

class OSDWindowHelper_OSDZoomForm : OSDWindowHelper_Base
{
    public override string GetName()
    {
        return EngineApiHelper.GetOSDMainFormName(EEngineOSDWindow.OSDZoomForm);
    }
    public override bool CreateForm()
    {
        m_Form = new OSDZoomForm();
        return true;
    }
    public override bool IsNeedThisKey(EKeys key)
    {
        // Only the four arrow keys and select return true; every other key value yields false.
        return
            key == EKeys.KEY_CURSORDOWN ||
            key == EKeys.KEY_CURSORLEFT ||
            key == EKeys.KEY_CURSORRIGHT ||
            key == EKeys.KEY_CURSORUP ||
            key == EKeys.KEY_SELECT;
    }
}
