using System;
using System.Collections.Generic;
using System.Text;
using UIC.Actions;
using MyKeycode = UIC.Actions.MyKeycode;

namespace CPC.Actions
{
    public abstract class BaseAction
    {
        public enum EParamType
        {
            None=0,
            Channel,
            FileNAme,
            Param,
            ChannelList
        }

        /// <summary>
        /// Carries the input string and an optional graph into Execute, and carries the result back
        /// out.
        /// </summary>
        public class ExecuteParam
        {
            /// <summary>
            /// BoolResult casts ObjectResult, so it throws if an action stored a non-bool result
            /// there.
            /// </summary>
            public bool BoolResult
            {
                get { return (bool)ObjectResult; }
                set { ObjectResult = value; }
            }
            public object ObjectResult = true;
            public string String = "";

            public BaseEngine.Graph Graph;
            public ExecuteParam(string s)
            {
                this.String = s;
            }
        }
        public bool bGoodForNotPlayback = false;

        protected MyKeycode _BindKey_User = MyKeycode.Unknown;
        protected MyKeycode _BindKey_OS = MyKeycode.Unknown;
        protected BaseAction() { }
        protected string _RcKey = string.Empty;

        public string RcKey { get { return _RcKey; } }

        public MyKeycode BindUserKey { get { return _BindKey_User; } }
        public MyKeycode BindKey_OS { get { return _BindKey_OS; } }

        /// <summary>
        /// Prefer this over SetBindUserKey when the manager's key code lists must change at once;
        /// SetBindUserKey alone leaves them stale.
        /// </summary>
        public void SetBindUserKeyAndUpdateCodes(MyKeycode userKey, MyKeycode osKey, string rc)
        {
            SetBindUserKey(userKey, osKey, rc);

            ActionsManager._m.UpdateKeysCodes();
        }
        public virtual void SetBindUserKey(MyKeycode useKey, MyKeycode osKey, string rcKey)
        {
            _BindKey_User = useKey;
            _BindKey_OS = osKey;
            _RcKey = rcKey;
        }
        /// <summary>
        /// Unlike SetBindUserKey this is not virtual, so overrides such as PageUp's static key
        /// copies are bypassed.
        /// </summary>
        public void SimpleSetBindUserKey(MyKeycode key, MyKeycode osKey, string rcKey)
        {
            _BindKey_User = key;
            _BindKey_OS = osKey;
            _RcKey = rcKey;
        }
        public abstract EAction GetID();
        public abstract EActionType GetActionType();
        public abstract String GetECommandString();

        public abstract void Execute(ExecuteParam prm);
        public abstract string GetCaption();
        /// <summary>
        /// Matches either the user binding or the OS binding; an action with both left Unknown
        /// matches a key of Unknown.
        /// </summary>
        public virtual bool IsGoodKeyCode(MyKeycode key)
        {
            return this._BindKey_User == key || this._BindKey_OS == key;
        }
        /// <summary>
        /// Falls back to the type name after the last dot, for example "CPC.Actions.OkAction" gives
        /// "OkAction".
        /// </summary>
        public virtual string GetCaption2()
        {
            string s = this.ToString();
            int index = s.LastIndexOf('.');
            if (index > 0)
                s = s.Substring(index + 1);

            return s;
        }

        /// <summary>
        /// Modifier bits are split off first so the key name is looked up without them and the
        /// prefixes are added afterwards.
        /// </summary>
        public static string GetKeyCaption(MyKeycode code)
        {
            MyKeycode sysKeys = code & MyKeycode.SYSKEYS;
            code = code & MyKeycode.NOT_SYSKEY;
            string key = code.ToString();
            if (code == MyKeycode.Unknown)
                key = "";

            switch (code)
            {
                case MyKeycode.Unknown:
                    key = "";
                    break;
                case MyKeycode.MiddleButton:
                    key = Loc.g.GetString("MiddleButtonClick");
                    break;
                case MyKeycode.MouseMiddleDbl:
                    key = Loc.g.GetString("MiddleButtonDoubleClick");
                    break;
                case MyKeycode.LeftDblClickButton:
                    key = Loc.g.GetString("LeftButtonDoubleClick");
                    break;
                case MyKeycode.XButton1:
                    key = Loc.g.GetString("XButton1click");
                    break;
                case MyKeycode.XButton2:
                    key = Loc.g.GetString("XButton2click");
                    break;
                case MyKeycode.MouseXButton1Dbl:
                    key = Loc.g.GetString("XButton1DoubleClick");
                    break;
                case MyKeycode.MouseXButton2Dbl:
                    key = Loc.g.GetString("XButton2DoubleClick");
                    break;
                case MyKeycode.MouseWheelUp:
                    key = Loc.g.GetString("MouseWheelUp");
                    break;
                case MyKeycode.MouseWheelDown:
                    key = Loc.g.GetString("MouseWheelDown");
                    break;
                default:
                    // Strips the enum prefix for display, so MediaPlay shows as "Play" and DpadUp
                    // shows as "Up"; the length check keeps a bare "Media" intact.
                    if (key.Length > 5 && key.Substring(0, 5) == "Media")
                        key = key.Substring(5);
                    else if (key.Length > 4 && key.Substring(0, 4) == "Dpad")
                        key = key.Substring(4);
                    break;
            }

            // Prefixes are added in reverse, so Ctrl+Shift+Alt+X is the final order.
            if ((sysKeys & MyKeycode.ALT) != 0)
                key = "Alt+" + key;
            if ((sysKeys & MyKeycode.SHIFT) != 0)
                key = "Shift+" + key;
            if ((sysKeys & MyKeycode.CONTROL) != 0)
                key = "Ctrl+" + key;

            return key;
        }
        public virtual string GetParamHint()
        {
            return "";
        }

        public virtual BaseAction.EParamType GetParamType()
        {
            return EParamType.None;
        }
        public virtual EOsdKeys GetOsdKeyCode()
        {
            return EOsdKeys.None;
        }

        public virtual bool IsSchedulerAction() { return false; }
        public virtual bool IsImportantCommandLineAction() { return false; }

        /// <summary>
        /// Returns the text between the first two double quotes; with no closing quote the whole
        /// input is returned unchanged.
        /// </summary>
        protected string ParseStrParam(string cmd)
        {
            if (cmd.Length < 1) return "";

            int i = cmd.IndexOf('"');
            if (i > -1)
            {
                int el = cmd.IndexOf('"', i + 1);
                if (el > i)
                {
                    cmd = cmd.Substring(i + 1, el - i - 1);
                }
            }
            return cmd;
        }

        /// <summary>
        /// Digit keys take values 0 to 9 and the navigation keys start at 101, so the two ranges
        /// never overlap.
        /// </summary>
        public enum EOsdKeys
        {
            None = -1,

            OK = 101,
            Left = 102,
            Right = 103,
            Up = 104,
            Down = 105,
            Down10 = 115,
            Up10 = 114,
            Escape = 110,
            ZoomIn = 111,
            ZoomOut = 112,

            Num0 = 00,
            Num1 = 01,
            Num2 = 02,
            Num3 = 03,
            Num4 = 04,
            Num5 = 05,
            Num6 = 06,
            Num7 = 07,
            Num8 = 08,
            Num9 = 09
        }
    }

#if DUPLICATE // built from src/UIC/Actions/Items (UIC.Actions.Items)
    /// <summary>
    /// Control actions replay their system key through the key processor, so a remote button
    /// behaves like the physical key.
    /// </summary>
    abstract class BaseControlAction : BaseAction
    {
        protected abstract MyKeycode GetSysKey();
        public BaseControlAction()
        {
            this._BindKey_OS = this.GetSysKey();
            bGoodForNotPlayback = true;
        }

        public override EActionType GetActionType() { return EActionType.Control; }
        public override void Execute(BaseAction.ExecuteParam prm)
        {
            MyKeycode k = this.GetSysKey();

            // A press and then a release are sent, so handlers that wait for key-up still fire.
            UIC.UicApi.Owner.MyKeyProcessor2(UIC.Helpers.UICKeyEventArgs.FromRemoteControl(k, true));
            UIC.UicApi.Owner.MyKeyProcessor2(UIC.Helpers.UICKeyEventArgs.FromRemoteControl(k, false));
        }
    }
#endif
#if DUPLICATE // built from src/UIC/Actions/Items (UIC.Actions.Items)
    class OkAction : BaseControlAction
    {
        public OkAction()
        {
            _BindKey_User = MyKeycode.Enter;
            _RcKey = "OK";
        }
        protected override MyKeycode GetSysKey() { return MyKeycode.Enter; }
        public override string GetCaption() { return Loc.g.GetString("Button_OK"); }
        public override EAction GetID() { return EAction.mkOk; }
        public override string GetECommandString() { return "OK"; }
    }
#endif
#if DUPLICATE // built from src/UIC/Actions/Items (UIC.Actions.Items)
    class CancelAction : BaseControlAction
    {
        public CancelAction()
        {
            _RcKey = "Exit";
        }
        protected override MyKeycode GetSysKey() { return MyKeycode.Back; }
        public override string GetCaption() { return Loc.g.GetString("Button_Back"); }
        public override EAction GetID() { return EAction.mkBack; }
        public override string GetECommandString() { return "Back"; }
    }
#endif
#if DUPLICATE // built from src/UIC/Actions/Items (UIC.Actions.Items)
    class UpAction : BaseControlAction
    {
        public UpAction()
        {
            _RcKey = "Up";
        }
        protected override MyKeycode GetSysKey() { return MyKeycode.DpadUp; }
        public override string GetCaption() { return Loc.g.GetString("Up"); }
        public override EAction GetID() { return EAction.mkUp; }
        public override string GetECommandString() { return "Up"; }
    }
#endif
#if DUPLICATE // built from src/UIC/Actions/Items (UIC.Actions.Items)
    class DownAction : BaseControlAction
    {
        public DownAction()
        {
            _RcKey = "Down";
        }
        protected override MyKeycode GetSysKey() { return MyKeycode.DpadDown; }
        public override string GetCaption() { return Loc.g.GetString("Down"); }

        public override EAction GetID() { return EAction.mkDown; }
        public override string GetECommandString() { return "Down"; }
    }
#endif
#if DUPLICATE // built from src/UIC/Actions/Items (UIC.Actions.Items)
    class LeftAction : BaseControlAction
    {
        public LeftAction()
        {
            _RcKey = "Left";
        }
        protected override MyKeycode GetSysKey() { return MyKeycode.DpadLeft; }
        public override string GetCaption() { return Loc.g.GetString("Left"); }
        public override EAction GetID() { return EAction.mkLeft; }
        public override string GetECommandString() { return "Left"; }
    }
#endif
#if DUPLICATE // built from src/UIC/Actions/Items (UIC.Actions.Items)
    class RightAction : BaseControlAction
    {
        public RightAction()
        {
            _RcKey = "Right";
        }
        protected override MyKeycode GetSysKey() { return MyKeycode.DpadRight; }
        public override string GetCaption() { return Loc.g.GetString("Right"); }
        public override EAction GetID() { return EAction.mkRight; }
        public override string GetECommandString() { return "Right"; }
    }
#endif

#if DUPLICATE // built from src/UIC/Actions/Items (UIC.Actions.Items)
    class ChannelPlus : BaseAction
    {
        public ChannelPlus()
        {
            _BindKey_User = MyKeycode.ChannelPlus;
            _RcKey = "CH+";
        }
        public override string GetCaption() { return Loc.g.GetString("Action_ChannelUp"); }
        public override EAction GetID() { return EAction.BankPlus; }
        public override EActionType GetActionType() { return EActionType.Channel; }
        public override string GetECommandString() { return "ChPlus"; }

        /// <summary>
        /// Returns null for history nodes and when no tree exists; a channel proxy is resolved to
        /// its real node in the source tree when one is found.
        /// </summary>
        internal static ChList.Node GetCurrentNode(out ChList.ChannelTree tree)
        {
            tree = null;
            var mui = ChList.ChannelList._m.m_UiChannelTree;
            if (mui == null) return null;

            tree = mui.GetSourceTree();
            if (tree == null) return null;
            bool bWasSelected;
            var curr = UI.RemoteControlPosition.GetNode(out bWasSelected);

            if (curr == null || curr.Type == ChList.Node.EType.History)
                return null;

            if (curr != null)
            {
                if (curr.Type == ChList.Node.EType.ChannelProxy)
                {
                    var n = tree.FindChannel(curr.Channel);
                    if (n != null)
                        return n;
                }
            }

            return curr;
        }

        internal static List<ChList.Node> GetNodestListForUpDownNavigarion(out ChList.Node current)
        {
            ChList.ChannelTree tree;
            current = GetCurrentNode(out tree);
            if (current == null)
                return null;

            // Siblings of the current node are the default list; search results or the
            // all-channels list replace them when those views are active.
            List<ChList.Node> nodes = current.Parent.Nodes;
            if (UI.UIChList.State.IsSeaching)
            {
                ChList.Node cur;
                nodes = UI.UIChList.State.GetCurrentItems(out cur);
            }
            else if (UI.UIChList.State.IsAllChannels)
                nodes = UI.UIChList.State.GetAllChannelList();


            return nodes;
        }
        public override void Execute(BaseAction.ExecuteParam prm)
        {
            ChList.Node current;
            var nodes = GetNodestListForUpDownNavigarion(out current);
            if (nodes == null)
                return;

            int index = nodes.IndexOf(current);
            if (index >= 0)
            {
                index++;
                int count = nodes.Count;
                // In cyclic mode every other node is visited once, wrapping through modulo;
                // otherwise only the nodes after the current one are visited. For example, with 5
                // nodes and the current node at index 2, non-cyclic mode checks indexes 3 and 4.
                var N = CPC.UIOptions.bCyclicMoving ? nodes.Count : count - index;
                while (N > 0)
                {
                    current = nodes[index % count];
                    // Folders and other non-channel nodes are skipped until a playable channel is
                    // found.
                    if (current.Type == ChList.Node.EType.ChannelProxy || current.Type == ChList.Node.EType.ChannelReal)
                    {

                        var pr = new Engines.SetChannelParams(current, false);
                        Engines.FastSetChannelFilter._m.SetCurrentChannel(pr);

                        return;
                    }
                    index++;
                    N--;
                }
            }
            CpcApi.Owner.Beep_Error();//if next channel not found - beep and nothing
        }

        public static ChList.Node GetCurrentNodeInList2()
        {
            var curr = UI.UIChList.State.CurrentNode;
            if (curr == null)
                return null;

            if (curr.Type == ChList.Node.EType.History)
            {
                var tf = (ChList.ChannelTree)curr;
                var ch = Engines.CurrentChannelStore.UI_GetCurrent_Channel();
                return tf.FindChannel(ch);
            }
            //if not in current
            if (curr != null && curr.Parent.Nodes.IndexOf(curr) < 0)
            {
                curr = ChList.ChannelList._m.FindNewNodeForOld(curr);
            }

            return curr;
        }
    }
#endif
#if DUPLICATE // built from src/UIC/Actions/Items (UIC.Actions.Items)
    class ChannelMinus : BaseAction
    {
        public ChannelMinus()
        {
            _BindKey_User = MyKeycode.ChannelMinus;
            _RcKey = "CH-";
        }
        public override string GetCaption() { return Loc.g.GetString("Action_ChannelDown"); }
        public override EAction GetID() { return EAction.BankMinus; }
        public override EActionType GetActionType() { return EActionType.Channel; }
        public override string GetECommandString() { return "ChMinus"; }

        public override void Execute(BaseAction.ExecuteParam prm)
        {
            ChList.Node current;
            var nodes = ChannelPlus.GetNodestListForUpDownNavigarion(out current);
            if (nodes == null)
                return;

            int count1 = nodes.Count;
            if (count1 != 0)
            {
                int index = nodes.IndexOf(current);

                // Non-cyclic mode steps back at most index times, so it stops at the first element
                // instead of wrapping.
                int N = CPC.UIOptions.bCyclicMoving ? nodes.Count : index;
                if (index >= 0)
                {
                    index--;
                }
                else
                    index = -1;

                while (N > 0)
                {
                    int k = index;
                    // Adding count pulls negative indexes back into range. For example, index -1
                    // with 4 nodes becomes 3, the last node.
                    while (k < 0)
                        k += count1;

                    current = nodes[k % count1];

                    if (current.Type == ChList.Node.EType.ChannelProxy || current.Type == ChList.Node.EType.ChannelReal)
                    {
                        var pr = new Engines.SetChannelParams(current, false);
                        Engines.FastSetChannelFilter._m.SetCurrentChannel(pr);

                        return;
                    }
                    index--;
                    N--;
                }
            }
            CpcApi.Owner.Beep_Error();//if previous channel not found - beep and nothing

        }
    }
#endif

#if DUPLICATE // built from src/UIC/Actions/Items (UIC.Actions.Items)
    public class LastChannel : BaseAction
    {
        public LastChannel()
        {
            _BindKey_User = MyKeycode.LastChannel;
            _RcKey = "Last channel";
        }

        public override string GetCaption() { return Loc.g.GetString("Action_LastChannel"); }
        public override EAction GetID() { return EAction.mkLastChannel; }

        public override EActionType GetActionType()
        {
            return EActionType.Channel;
        }
        public override string GetECommandString()
        {
            return "LastChannel";
        }

        public override void Execute(BaseAction.ExecuteParam prm)
        {
            string s = PritaRio.ChannelsHistory._m.DoLastChannel();
            PritaRio.UILog.Log("DoLastChannel: " + s);
            // An exclamation mark in the history result is treated as failure.
            if (s.IndexOf('!') >= 0)
                CpcApi.Owner.Beep_Error();

        }

        public static void BackToChannelClick()
        {
            var pmode = CpcApi.UICOwner.PlaybackUI_LastPanelMode();
            CpcApi.UICOwner.GetMainActivityApi().IUIMainApi_SwitchMode(pmode == UI.EVideoPanelMode.Video2 ? UI.ELeftPanelMode.ChannelList_TvRadio : UI.ELeftPanelMode.Menu, pmode, new UI.MenuPanelInitParams());
        }
    }
#endif
#if DUPLICATE // built from src/UIC/Actions/Items (UIC.Actions.Items)
    public class FavoriteStateSwitch : BaseAction
    {
        public FavoriteStateSwitch()
        {
            _RcKey = "Favorites";
        }
        public override string GetCaption() { return Loc.g.GetString("Favorite"); }
        public override EAction GetID() { return EAction.mkFavoritesSwitch; }
        public override EActionType GetActionType() { return EActionType.Channel; }
        public override string GetECommandString() { return "ToggleFavorite"; }

        public override void Execute(BaseAction.ExecuteParam prm)
        {
            SwitchFavoriteState(UIC.UIManager.MainUIManager.LeftMenuPanelManager.GetCurrentNodeIfChannelList(), ChList.ChListOptions._m.m_CurrentFavoriteBitIndex);
        }

        /// <summary>
        /// Falls back to the node of the channel being played when the given node is missing or is
        /// not a real channel.
        /// </summary>
        public static bool SwitchFavoriteState(ChList.Node node, int bit_index)
        {
            if (node == null || node.Type != ChList.Node.EType.ChannelReal)
            {
                BaseTypes.Channel ch = Engines.CurrentChannelStore.UI_GetCurrent_Channel();
                if (ch == null)
                    return false;

                node = PritaRio.Functions.FindChannelNodeByChannel(ch);
                if (node == null)
                    return false;
            }


            // Flips one favourites bit; bit_index must stay below 31, or the int shift wraps.
            int v = 1 << bit_index;
            node.Channel.SetFavorites(bit_index, ((long)node.Channel.Favorites & (long)v) == 0);
            ChList.FavoritesTreeView.stAfterChangeAttr(new List<ChList.Node>() { node }, bit_index);
            Engines.CurrentChannelStore.UpdateCurrentChannelValue();

            return true;
        }

        public static void SwitchFavoriteState(bool currentPlaybackChannel, bool showChannelList, int bit_index, ChList.Node node)
        {
            var ui = CpcApi.UICOwner.GetMainActivityApi();
            var panelMode = ui.IUIMainApi_GetMenuMode();
            // In the channel list panels the toggle is sent to the panel so it acts on its own
            // selection, and the chosen bit is stored first for it to use.
            if (panelMode == UI.ELeftPanelMode.ChannelList_TvRadio || panelMode == UI.ELeftPanelMode.ChannelList_EPG || panelMode == UI.ELeftPanelMode.ChannelList_History)
            {
                ChList.ChListOptions._m.m_CurrentFavoriteBitIndex = bit_index;
                if (!ui.IUIMainApi_SendMenuPanelCommand(UI.EMenuPanelCommands.FavoritesSwitch))
                {
                    CpcApi.Owner.Beep_Error();
                }
            }
            else if (!SwitchFavoriteState(node, bit_index))
            {
                CpcApi.Owner.Beep_Error();
            }
            else
            {
                if (showChannelList)
                    CPC.UI.MenuPanels.MenuPanelFunctions.ShowEpgOrTvChannelList();

            }
        }
    }
#endif

#if DUPLICATE // built from src/UIC/Actions/Items (UIC.Actions.Items)
    public class PageUp : BaseAction
    {
        public static MyKeycode StaticKeyUser;
        public static MyKeycode StaticKeyOS;
        public PageUp()
        {
            this.SetBindUserKey(MyKeycode.Unknown, MyKeycode.PageUp, "");
        }
        /// <summary>
        /// The keys are also copied to statics so MyKeycodes.Update2 can remap them without holding
        /// the instance.
        /// </summary>
        public override void SetBindUserKey(MyKeycode useKey, MyKeycode osKey, string rcKey)
        {
            StaticKeyOS = osKey;
            StaticKeyUser = useKey;

            base.SetBindUserKey(useKey, osKey, rcKey);
        }
        public override string GetCaption() { return Loc.g.GetString("Action_PageUp"); }
        public override EAction GetID() { return EAction.PgUp; }
        public override EActionType GetActionType() { return EActionType.Control; }
        public override string GetECommandString() { return "Up10x"; }

        /// <summary>
        /// Does nothing here; the key takes effect through the PageUp remapping in Update2.
        /// </summary>
        public override void Execute(BaseAction.ExecuteParam prm)
        { 
        }
    }
#endif
#if DUPLICATE // built from src/UIC/Actions/Items (UIC.Actions.Items)
    public class PageDown : BaseAction
    {
        public static MyKeycode StaticKeyUser;
        public static MyKeycode StaticKeyOS;
        public PageDown()
        {
            this.SetBindUserKey(MyKeycode.Unknown, MyKeycode.PageDown, "");
        }
        public override void SetBindUserKey(MyKeycode useKey, MyKeycode osKey, string rcKey)
        {
            StaticKeyOS = osKey;
            StaticKeyUser = useKey;

            base.SetBindUserKey(useKey, osKey, rcKey);
        }

        public override string GetCaption() { return Loc.g.GetString("Action_PageDown"); }
        public override EAction GetID() { return EAction.PgDown; }
        public override EActionType GetActionType() { return EActionType.Control; }
        public override string GetECommandString() { return "Down10x"; }
        public override void Execute(BaseAction.ExecuteParam prm)
        {
        }

    }
#endif

#if DUPLICATE // built from src/UIC/Actions/Items (UIC.Actions.Items)
    public class PIP : BaseAction
    {
        public PIP()
        {
            _BindKey_User = MyKeycode.P;
            _RcKey = "PIP";
        }
        public override void SetBindUserKey(MyKeycode useKey, MyKeycode osKey, string rcKey)
        {
            base.SetBindUserKey(useKey, osKey, rcKey);
        }
        public override string GetCaption() { return Loc.g.GetString("Action_PIP"); }
        public override EAction GetID() { return EAction.mkPIP; }
        public override EActionType GetActionType() { return EActionType.Channel; }
        public override string GetECommandString() { return "PIP"; }
        public override void Execute(BaseAction.ExecuteParam prm)
        {
            // PIP only toggles when the limit check passes.
            if (CpcApi2.Owner.CheckAndShowLimitMessage(false))
                UIC.UIManager.PlaybackPanelManager._m.ActionPipRealization(PritaRio.MultiChannel.EPipToggleMode.ActionChange);
        }
    }
#endif

#if DUPLICATE // built from src/UIC/Actions/Items (UIC.Actions.Items)
    class MainAppWindowFullscreen : BaseAction
    {
        public MainAppWindowFullscreen()
        {
            this._BindKey_OS = MyKeycode.LeftDblClickButton;
            this._BindKey_User = MyKeycode.F;
            _RcKey = "FullScreen";
            bGoodForNotPlayback = true;
        }
        public override string GetCaption() { return Loc.g.GetString("Action_Fullscreen"); }
        public override EAction GetID() { return EAction.mkFullScreen; }
        public override EActionType GetActionType() { return EActionType.System; }
        public override string GetECommandString() { return "FullScreen"; }

        public override void Execute(BaseAction.ExecuteParam prm)
        {
            UIC.UIManager.MainUIManager.AppMainWindow.IAppMainWindow_SetFullscreenMode(!UIC.UIManager.MainUIManager.AppMainWindow.IAppMainWindow_IsFullscreenMode());
        }
    }
#endif
}
