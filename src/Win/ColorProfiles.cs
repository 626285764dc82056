/*
 * Declares a class whose constructor takes no arguments and holds no state.
 */
namespace Win
{
    public class ColorProfiles
    {
        public ColorProfiles() { }
    }
}
