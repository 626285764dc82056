/*
 * Display classes Phone, Tab, TV2 and PC, numbered 0 to 3.
 */
namespace UIC
{
    public enum EDisplayFormat
    {
        Phone = 0,
        Tab = 1,
        TV2 = 2,
        PC = 3,
    }
}
