using System.CodeDom.Compiler;
using System.Runtime.CompilerServices;
using System.Security.Permissions;

namespace IxroTor;

#if DUPLICATE // built from src/IxroTor/IThemeLinkText.cs
/// <summary>
/// This is a read-only flag, so the implementer alone decides whether the theme link colour
/// applies.
/// </summary>
public interface IThemeLinkText
{
    bool UseThemeLinkColor { get; }
}
#endif
