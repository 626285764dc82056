/*
 * Menu entry whose CreateForm puts a new channel list form into m_Form.
 */
namespace OsdMenus
{
	class ChannelListMenuItem : MenuCore.MenuItemBase
	{
		public override string GetName() { return (string)Labels.pz(); }
		public override bool CreateForm() 
		{ 
			m_Form = new ElmeVex.OSDChannelListForm();
			return true; 
		}
	}
}
