/*
 * The two film layouts for the VOD panel: large icons or list.
 */
namespace ElmeVex.VideoPanels;
internal enum EVodFilmsViewMode
{
	LargeIcons,
	List
}
