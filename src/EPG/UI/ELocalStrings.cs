/*
 * Declares a two-member enum with no other code.
 */
using System.Windows.Forms;
using DaldeRix.Skins;
using ElmeVex;
using UIC;

namespace EPG.UI {
    public enum ELocalStrings {

        /// <summary>
        /// Implicitly 0 (next is 1), so reordering changes values.
        /// </summary>
        EPG_Encrypted,
        EPG_unknown,
    }
}
