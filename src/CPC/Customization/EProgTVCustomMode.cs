/*
 * Customization modes; its single member is GalnoTor.
 */
namespace CPC.Customization
{
    public enum EProgTVCustomMode
    {
        GalnoTor,
    }
}
