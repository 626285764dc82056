/*
 * Menu entry; CreateForm places a new volume form in m_Form, returning true.
 */
namespace OsdMenus
{
	class VolumeMenuItem : MenuCore.MenuItemBase
	{
		public override string GetName() { return (string)Labels.rc(); }
		public override bool CreateForm() 
		{ 
			m_Form = new ElmeVex.OSDVolumeForm();
			return true; 
		}
	}
}
