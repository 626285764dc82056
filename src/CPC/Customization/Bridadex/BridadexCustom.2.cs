/*
 * Brand customization that adds nothing to the BaseCustom defaults it inherits.
 */
using UIC.Actions;

namespace CPC.Customization.Bridadex
{
    class BridadexCustom : BaseCustom
    {
        public BridadexCustom()
        {
        }
    }
}
