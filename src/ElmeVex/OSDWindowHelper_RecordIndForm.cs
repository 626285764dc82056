/*
 * Registers the recording indicator as "OSDRecordInd". CreateForm builds the form window when the
 * OSD2 mode setting is off and otherwise wraps an OSD2RecordIndWindow in OldRenderingOSDForm;
 * CreateOsd2Form builds its own separate OSD2 window.
 */
using ElmeVex.OSD2;
using CPC.Actions;

namespace ElmeVex
{
    class OSDWindowHelper_RecordIndForm : OSDWindowHelper
    {
        public override string GetName() { return "OSDRecordInd"; }

        public override bool CreateForm()
        {
            // формовое окно, только когда отключен OSD2
            m_Form = !CPC.Engines.Settings.AVSettings.bProgDvbOsd2Mode ? new ElmeVex.OSDRecordIndForm() as BaseOsdForm : new OSD2.OldRenderingOSDForm(new OSD2RecordIndWindow());
            return true;
        }

        public override bool CreateOsd2Form()
        {
            _OSD2Window = new OSD2RecordIndWindow();
            return true;
        }
    }
}
