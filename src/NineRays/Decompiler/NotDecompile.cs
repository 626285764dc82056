/*
 * Declares an empty marker attribute with no fields, properties or behaviour.
 */
using System;

namespace NineRays.Decompiler
{
    class NotDecompile:Attribute
    {
    }
}
