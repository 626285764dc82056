/*
 * Keeps every BaseCustom default; it adds or overrides no member.
 */
namespace CPC.Customization
{
    internal class ElravikCustom : BaseCustom
    {
    }
}
