/*
 * Two anaglyph settings share one value: bits 0-3 pick the glasses colours, bits 4-7 the type, and
 * each _MASK isolates its field.
 */
namespace BaseEngine
{
  using System;

  [Flags]
  public enum E3DParam
  { 
    Unknow                        = 0x00000000,
    Anaglyph_Glasses_MASK         = 0x0000000F,
    Anaglyph_Glasses_RedCyan      = 0x00000001,
    Anaglyph_Glasses_CyanRed      = 0x00000002,
    Anaglyph_Glasses_YellowBlue   = 0x00000003,
    Anaglyph_Glasses_BlueYellow   = 0x00000004,
    Anaglyph_Glasses_GreenMagenta = 0x00000005,
    Anaglyph_Glasses_MagentaGreen = 0x00000006,
    Anaglyph_Type_MASK            = 0x000000F0,
    /// <summary>
    /// Color is zero, so 0x01 &amp; Anaglyph_Type_MASK yields Color alongside RedCyan glasses.
    /// </summary>
    Anaglyph_Type_Color           = 0x00000000,
    Anaglyph_Type_Half            = 0x00000010,
    Anaglyph_Type_Optimized       = 0x00000020,
    Anaglyph_Type_Gray            = 0x00000030,
    Anaglyph_Type_True            = 0x00000040,
  }
}
