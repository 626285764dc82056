/*
 * Registers the audio streams OSD form under "AudioStreamsForm"; CreateForm stores a new instance
 * in m_Form and always returns true.
 */
using System.Windows.Forms;

namespace ElmeVex
{
    class OSDWindowHelper_OSDAudioStreamsForm : DVBSetup.OSDWindowHelper
    {
        public override string GetName()
        {
            return "AudioStreamsForm";
        }
        public override bool CreateForm()
        {
            m_Form = new ElmeVex.OSDAudioStreamsForm();

            return true;
        }
    }
}
