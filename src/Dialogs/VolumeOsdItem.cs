/*
 * Supplies an OSD item whose form is a volume form.
 */
using ElmeVex;


namespace Dialogs
{
	class VolumeOsdItem : __n4bf5122f344554c53bde2ebb.__nb526b58ea54eb5e51923aaa2
	{
		public override string GetName()
		{
			return (string)ah.ri();
		}
		public override bool CreateForm()
		{
			// Construction here cannot report failure, so true is always returned.
			this.m_Form = new OSDVolumeForm();
			return true;
		}
	}
}
