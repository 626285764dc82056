/*
 * Connects the EPG grid OSD form to the shared OSD helper base by giving its display name,
 * creating the form and claiming the navigation keys.
 */
using System.Text;
using ProgDvbNet.Forms;
using ProgDvbNet.Helpers;
using EngineApiWrapper;

namespace ElmeVex;

public class OSDWindowHelper_OSDEpgGridForm : OSDWindowHelper_Base
{
    public override string GetName()
    {
        // The name comes from a localized string lookup by key, unlike sibling helpers that ask
        // the engine.
        return DaldeRix.ClassesPublic.Strings.GetString("OSD_EPGGRID_FORM");
    }
    public override bool CreateForm()
    {
        m_Form = new OSDEpgGridForm();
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
