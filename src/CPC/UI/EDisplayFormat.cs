/*
 * Display format kinds with fixed numeric values: phone, tablet and TV.
 */
namespace CPC.UI
{
    public enum EDisplayFormat
    {
        Phone = 0,
        Tab = 1,
        TV = 2,
    }
}
