/*
 * Menu entry whose CreateForm puts a new channel number form into m_Form.
 */
namespace OsdMenus
{
	class ChannelNumberMenuItem : MenuCore.MenuItemBase
	{
		public override string GetName() { return (string)Labels.qa(); }
		public override bool CreateForm() 
		{ 
			m_Form = new ElmeVex.OSDChannelNumberForm();
			return true; 
		}
	}
}
