/*
 * Names the groups that actions are sorted into, from cursor and number keys to system actions.
 */
using System.Windows.Forms;
using ElmeVex.bc;
using ProgDvbNet.Win;
using ProgDvbNet.Win.OSD;
using DaldeRix;

namespace ElmeVex.Actions
{
    public enum Category
    {
        None,
        Cursor,
        Numbers,
        Sound,
        Video,
        Navigation,
        ChangeChannel,
        Service,
        System

    };
}
