/*
 * Declares an empty sealed attribute type, visible only within this assembly.
 */
using System;

namespace Microsoft.CodeAnalysis
{
  internal sealed class EmbeddedAttribute : System.Attribute
  {
    public EmbeddedAttribute()
    {
    }
  }
}
