/*
 * Derives from CPC.Loc and returns null for every localization text stream requested.
 */
using System.IO;
using System.Resources;

namespace DaldeRix.SkinEditor
{
    internal class FakeLoc : CPC.Loc
    {
        protected override Stream CreateStreamWithLocalizationText(string name)
        {
            return null;
        }
    }
}
