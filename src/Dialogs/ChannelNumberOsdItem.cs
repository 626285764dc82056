/*
 * Supplies an OSD item whose form is a channel number form.
 */
using ElmeVex;


namespace Dialogs
{
	class ChannelNumberOsdItem : __n4bf5122f344554c53bde2ebb.__nb526b58ea54eb5e51923aaa2
	{
		public override string GetName()
		{
			return (string)ah.qk();
		}
		public override bool CreateForm()
		{
			// Each call replaces any earlier form held in m_Form.
			this.m_Form = new OSDChannelNumberForm();
			return true;
		}
	}
}
