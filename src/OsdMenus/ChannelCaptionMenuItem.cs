/*
 * Menu entry named from Labels; CreateForm stores a new channel caption form in m_Form.
 */
namespace OsdMenus
{
	class ChannelCaptionMenuItem : MenuCore.MenuItemBase
	{
		public override string GetName() { return (string)Labels.rd(); }
		public override bool CreateForm() 
		{ 
			m_Form = new ElmeVex.OSDChannelCaptionForm();
			return true; 
		}
	}
}
