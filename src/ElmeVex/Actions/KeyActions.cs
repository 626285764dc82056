using System;
using System.Windows.Forms;
using CPC;
using PritaRio.Actions;

namespace ElmeVex.Actions
{
    /// <summary>
    /// Remote/keyboard cursor keys. The action list hands m_OSDKey to an open OSD dialog that
    /// wants it; with no such dialog the key does nothing.
    /// </summary>
    abstract class CkeyCursor : CAction
    {
        protected CkeyCursor(string name, Keys key, COSDManager.EKeys osdKey)
        {
            m_RcKey = name;
            m_Key = key;
            m_OSDKey = osdKey;
            m_ActionType = EActionType.Cursor;
        }
        public override string GetSaveName() { return m_RcKey; }
        public override string GetCaption() { return Loc.GetString(m_RcKey); }
        public override object Execute(string cmd) { return false; }
    }

    class CkeyUp : CkeyCursor { public CkeyUp() : base("Up", Keys.Up, COSDManager.EKeys.Up) { } }
    class CkeyDown : CkeyCursor { public CkeyDown() : base("Down", Keys.Down, COSDManager.EKeys.Down) { } }
    class CkeyLeft : CkeyCursor { public CkeyLeft() : base("Left", Keys.Left, COSDManager.EKeys.Left) { } }
    class CkeyRight : CkeyCursor { public CkeyRight() : base("Right", Keys.Right, COSDManager.EKeys.Right) { } }

    /// <summary>
    /// Outside an OSD dialog, OK opens the channel list or the main menu, as the UI option says.
    /// </summary>
    class CkeyOK : CAction
    {
        public CkeyOK()
        {
            m_RcKey = "OK";
            m_Key = Keys.Enter;
            m_OSDKey = COSDManager.EKeys.OK;
            m_ActionType = EActionType.Cursor;
        }
        public override string GetSaveName() { return "OK"; }
        public override string GetCaption() { return Loc.GetString("ActionOK"); }
        public override object Execute(string cmd)
        {
            switch (CMyOptions._m.UI.m_OkUsing)
            {
                case EOKUsing.ChannelList:
                    return UIApi.m_pOsdManager.Actions_ShowChannelList(this);
                case EOKUsing.Menu:
                    return UIApi.m_pOsdManager.Actions_ShowMainDialog(this);
            }
            return false;
        }
    }

    /// <summary>
    /// Cancel first lets a subscriber switch the on-demand channel list; otherwise the open OSD closes.
    /// </summary>
    class CkeyOsdCancel : CAction
    {
        public static event Func<bool> TrySwitchVodChannelList;

        public CkeyOsdCancel()
        {
            m_RcKey = "Cancel";
            m_Key = Keys.Escape;
            m_ActionType = EActionType.Cursor;
        }
        public override string GetSaveName() { return "OsdCancel"; }
        public override string GetCaption() { return Loc.GetString("Close"); }
        public override object Execute(string cmd)
        {
            var h = TrySwitchVodChannelList;
            if (h != null && h()) return true;
            return UIApi.m_pOsdManager.Actions_Cancel();
        }
    }

    /// <summary>
    /// Digit key: goes to an OSD dialog that wants it, else starts channel number entry.
    /// </summary>
    class CkeyNum : CAction
    {
        public CkeyNum(int digit)
        {
            m_RcKey = digit.ToString();
            m_Key = Keys.D0 + digit;
            m_OSDKey = (COSDManager.EKeys)digit;
            m_ActionType = EActionType.Numbers;
        }
        public override string GetSaveName() { return "Key" + m_RcKey; }
        public override string GetCaption() { return Loc.GetString("Number") + " " + m_RcKey; }
        public override object Execute(string cmd)
        {
            UIApi.m_pOsdManager.Actions_ShowGlobalNumberMode(m_OSDKey);
            return true;
        }
    }
}
