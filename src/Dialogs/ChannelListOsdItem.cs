/*
 * Supplies an OSD item whose form is a channel list form.
 */
using ElmeVex;


namespace Dialogs
{
	class ChannelListOsdItem : __n4bf5122f344554c53bde2ebb.__nb526b58ea54eb5e51923aaa2
	{
		public override string GetName()
		{
			return (string)ah.qj();
		}
		public override bool CreateForm()
		{
			// Construction here cannot report failure, so true is always returned.
			this.m_Form = new OSDChannelListForm();
			return true;
		}
	}
}
