/*
 * Defines bit flags for whether channels can be updated, mixing single-bit flags with two-bit
 * masks.
 */
using System;

namespace BaseTypes
{
    /// <summary>
    /// flags determining whether channels can be updated
    /// </summary>
    [Flags]
    public enum ECanUpdateChFlags : int
    {
        NoFlags                         = 0x00,
        OldCanUpdate                    = 0x01,
        Caption                         = 0x02,

        /// <summary>
        /// Spans bits 0x04 and 0x08 together.
        /// </summary>
        EpgAliasShiftMask               = 0x0C,
        LogoSourceMask                  = 0x30,

        Video3D                         = 0x40,
        Number                          = 0x80,

        /// <summary>
        /// 0xFF covers every bit defined above, so All and Default equal this mask.
        /// </summary>
        ManualFlagsMask                 = 0xFF,

        All                             = 0xFF,
        Default                         = 0xFF,
    }
}
