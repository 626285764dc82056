/*
 * Kinds of attribute image for list entries, with None first.
 */
namespace UIC.UIElemetModels
{
	public enum EAttrImage
	{
		None,
		ParentControl,
		Favorites,
		Crypted,
		Archive,
		Dislike
	}
}
