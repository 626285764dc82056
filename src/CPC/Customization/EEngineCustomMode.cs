/*
 * Engine customization modes, carried to the engine in EngineInitParams.CustomMode.
 */
namespace CPC.Customization
{
    public enum EEngineCustomMode
    {
        None = 0,
        Velrenor = 1,
        Evlano = 2,
        Elravik = 3,
        AnyCustom = 4,
        Telvolor = 5,
        FreeWithAds = 6,
        ProgMusic = 7,
        cpcOpenMax = 8,
    }
}
