/*
 * Registers the audio-streams OSD under the name "OSDAudioStreamsForm". CreateForm puts a new
 * OSDAudioStreamsForm into the inherited m_Form and reports success.
 */
using System.Windows.Forms;
using DaldeRix.Skins;

//*****************************************************************************

namespace ElmeVex
{
    // -----------------------------------------------------------------------

    class OSDWindowHelper_OSDAudioStreamsForm : OSDWindowHelper
    {
        public override string GetName()
        {
            return "OSDAudioStreamsForm";
        }

        public override bool CreateForm()
        {
            m_Form = new OSDAudioStreamsForm();
            return true;
        }
    }
};
