/*
 * Static helpers classify ELeftSideMode values, and three small carrier classes pass results and
 * context between menu code. MenuPanelResult keeps one int, TimeSpan or string boxed in a single
 * object. Each typed accessor casts that object back, so reading it as a different type than the
 * one stored throws. MenuEventParams records whether an action came from a key or remote, or from
 * a menu. MenuListResult pairs a menu mode with the channel parameters to apply.
 */
using System;
using static ChList.Node;
using ChList.Storage;
using UIC.AppWindows;
using UIC.DialogPanels;


namespace UIC.LeftSide
{
    public class LeftSideMode
    {
        public static bool IsNone(ELeftSideMode e) { return e == ELeftSideMode.None || e == ELeftSideMode.NoneButHiding; }
        public static bool IsChannelList(ELeftSideMode e) { return e == ELeftSideMode.ChannelList_TvRadio || e == ELeftSideMode.ChannelList_Undelete || e == ELeftSideMode.LeftMenuEpgList; }
        public static bool IsOptionsOrMenu(ELeftSideMode l)
        {
            if (l == ELeftSideMode.Menu) return true;
            // A mode counts as options when it shares no bit with the mask. Menu is accepted
            // regardless of its bits.
            return (l & ((ELeftSideMode)65280)) == 0;
        }
    }

    public class MenuPanelResult
    {
        public EType Type;
        /// <summary>
        /// Holds whichever value the constructor or a setter stored last.
        /// </summary>
        object ValueO;
        public string AsString
        {
            get { return (string)this.ValueO; }
            set { this.ValueO = value; }
        }
        public int AsInt
        {
            // Unboxing throws if the stored value is a string or TimeSpan, or if it is null.
            get { return (int)this.ValueO; }
            set { this.ValueO = value; }
        }
        public TimeSpan AsTimeSpan
        {
            get { return (TimeSpan)this.ValueO; }
            set { this.ValueO = value; }
        }
        public object Tag;
        public object PrevStateBundle;
        public enum EType
        {
            Codepage,
            ServerSource,
            TimeZone,
            Bitrate,
            LnbType,
            Satellite
        }
        public MenuPanelResult(EType t, int v) { this.Type = t; this.ValueO = v; }
        public MenuPanelResult(EType t, TimeSpan v) { this.Type = t; this.ValueO = v; }
        public MenuPanelResult(EType t, string v) { this.Type = t; this.ValueO = v; }
    }
    public class MenuEventParams
    {
        public bool IsKeyboard = false;
        public object View = null;
        /// <summary>
        /// Both FromBindKey and FromRemoteControl set IsKeyboard, so both report IsBindKey as true.
        /// </summary>
        public bool IsBindKey { get { return IsKeyboard; } }
        public static MenuEventParams FromBindKey() { return new MenuEventParams() { IsKeyboard = true }; }
        public static MenuEventParams FromMenu() { return new MenuEventParams() { IsKeyboard = false }; }
        public static MenuEventParams FromRemoteControl() { return new MenuEventParams() { IsKeyboard = true }; }
        public double ButtonSize = 0;
    }

    public class MenuListResult
    {
        public EMenuMode MenuMode;
        public bool IsBindKey = false;
        public CPC.Engines.SetChannelParams SetChannelParams = null;
        public MenuListResult(EMenuMode menuMode)
        {
            MenuMode = menuMode;
        }
        /// <summary>
        /// Starts from the current playback channel parameters. If the channel list's current node
        /// is an Information node, it replaces them with parameters built from that node.
        /// </summary>
        public void TrySetCurrentChannelParams(AppWindow OwnerAppWindow)
        {
            SetChannelParams = CPC.Engines.CurrentChannelStore.CurrentPlaybackChannelParams;
            if (OwnerAppWindow.ChannelListState.CurrentNode != null && OwnerAppWindow.ChannelListState.CurrentNode.Type == ChList.Node.EType.Information)
            {
                SetChannelParams = new CPC.Engines.SetChannelParams(OwnerAppWindow.ChannelListState.CurrentNode, false);
            }
        }
    }
}
