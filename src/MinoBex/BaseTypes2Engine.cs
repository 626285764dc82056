/*
 * Extracts a small numeric identifier from a raw byte string.
 */
using System.Diagnostics.CodeAnalysis;

namespace MinoBex
{
    [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1650:ElementDocumentationMustBeSpelledCorrectly", Justification = "Reviewed.")]
    [SuppressMessage("StyleCop.CSharp.SpacingRules", "SA1027:UseTabsCorrectly", Justification = "Reviewed.")]
    public class BaseTypes2Engine
    {
        /// <summary>
        /// Reads four bytes at s as an int and keeps the low 24 bits; s must point to at least four
        /// readable bytes.
        /// </summary>
        public static unsafe uint GetLngIdValue(sbyte* s)
        {
            return (uint)((*(int*)(s)) & 0x00FFFFFF);
        }
    }
}
