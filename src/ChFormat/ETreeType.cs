/*
 * Names the tree kinds as fixed integer codes, with None as -1.
 */
using System;

namespace ChFormat
{
    public enum ETreeType
    {
        None = -1,
        Universal = 0,
        String = 2,
        YouTube = 3
    }
}
