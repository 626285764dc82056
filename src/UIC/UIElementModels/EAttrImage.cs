/*
 * Kinds of attribute image a list item can carry, with None as 0.
 */
namespace UIC.UIElementModels
{
    public enum EAttrImage
    {
        None = 0,
        ParentControl = 1,
        Favorites = 2,
        Crypted = 3,
        Archive = 4,
        Dislike = 5,
        // edit-mode selection marks
        Selected = 6,
        SelectingCircle = 7,
    }
}
