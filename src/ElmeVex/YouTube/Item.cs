/*
 * Holds a URL, name, description and image ID as strings.
 */
namespace ElmeVex.YouTube
{
	public class Item
	{
		public string m_Url, m_Name, m_Description, m_ImgID;
	}
}
