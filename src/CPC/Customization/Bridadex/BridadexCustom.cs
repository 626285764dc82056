/*
 * Declares a customization profile that adds nothing to BaseCustom; its constructor is empty.
 */
namespace CPC.Customization.Bridadex
{
    class BridadexCustom:BaseCustom
    {
        public BridadexCustom()
        {

        }
    }
}
