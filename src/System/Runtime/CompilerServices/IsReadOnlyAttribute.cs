/*
 * Declares an empty sealed attribute type, visible only within this assembly.
 */
using System;

namespace System.Runtime.CompilerServices
{
  internal sealed class IsReadOnlyAttribute : Attribute
  {
    public IsReadOnlyAttribute()
    {
    }
  }
}
