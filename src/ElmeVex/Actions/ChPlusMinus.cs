using System.Windows.Forms;
using PritaRio.Actions;
using UIC.Actions.Items;

namespace ElmeVex.Actions
{
    /// <summary>
    /// Previous channel of the list. Shares its key with CUp10x, which gets it while an OSD list
    /// is open.
    /// </summary>
    class CChMinus : CUicAction
    {
        public CChMinus() : base(new ChannelMinus(), EActionType.ChangeChannel) { m_Key = Keys.PageUp; }
    }

    /// <summary>
    /// Next channel of the list; its key goes to CDown10x while an OSD list is open.
    /// </summary>
    class CChPlus : CUicAction
    {
        public CChPlus() : base(new ChannelPlus(), EActionType.ChangeChannel) { m_Key = Keys.PageDown; }
    }
}
