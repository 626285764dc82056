/*
 * Abstract base for every action: subclasses supply the id, type, command alias, caption and
 * Execute, while the base keeps the three bindings that ActionsManager matches, saves and
 * restores. These are a user key, an OS key and a remote-control key name. ExecuteParam carries
 * the input string and an optional graph to the action, and carries a result back.
 */
using System;
using CPC.Engines;
using NoPCL;
using UIC.AppWindows;
using CPC.Customization;


namespace UIC.Actions
{
    public abstract class BaseAction
    {
        public static AppWindow ActionsWindow
        {
            get
            {
                return AppWindowsManager.CurrentWindow;
            }
        }


        /// <summary>
        /// False by default: outside playback, TryExecuteByKeycode ignores this action's keys
        /// unless a subclass sets this to true.
        /// </summary>
        public bool bGoodForNotPlayback = false;

        public static AppWindow WinActionsWindow
        {
            get
            {
                return AppWindowsManager.CurrentWindow;
            }
        }


        public string RcKey { get { return _RcKey; } }

        public MyKeycode BindUserKey { get { return _BindKey_User; } }

        public MyKeycode BindKey_OS { get { return _BindKey_OS; } }

        /// <summary>
        /// The user binding takes precedence; the OS binding is shown only when the user key is
        /// Unknown.
        /// </summary>
        public MyKeycode GuiHotKey
        {
            get
            {
                return _BindKey_User == MyKeycode.Unknown ? _BindKey_OS : _BindKey_User;
            }
        }

        /// <summary>
        /// Goes through the singleton, so the bound key list is refreshed on ActionsManager._m, not
        /// on any other instance.
        /// </summary>
        public void SetBindUserKeyAndUpdateCodes(MyKeycode userKey, MyKeycode osKey, string rc)
        {
            SetBindUserKey(userKey, osKey, rc);
            ActionsManager._m.UpdateKeysCodes();
        }

        /// <summary>
        /// Virtual so that subclasses can react to rebinding; Load uses it, while LoadBackup uses
        /// the non-virtual SimpleSetBindUserKey.
        /// </summary>
        public virtual void SetBindUserKey(MyKeycode useKey, MyKeycode osKey, string rcKey)
        {
            _BindKey_User = useKey;
            _BindKey_OS = osKey;
            _RcKey = rcKey;
        }

        public void SimpleSetBindUserKey(MyKeycode key, MyKeycode osKey, string rcKey)
        {
            _BindKey_User = key;
            _BindKey_OS = osKey;
            _RcKey = rcKey;
        }

        /// <summary>
        /// Either binding matches; TryExecuteByKeycode rejects Unknown before calling this, so
        /// unbound slots never match there.
        /// </summary>
        public virtual bool IsGoodKeyCode(MyKeycode key)
        {
            return _BindKey_User == key || _BindKey_OS == key;
        }



        /// <summary>
        /// Keeps the text after the last dot of ToString(), for example "UIC.Actions.Items.Mute"
        /// gives "Mute"; if there is no dot, or the only dot is at index 0, the whole string is
        /// returned.
        /// </summary>
        public virtual string GetCaption2()
        {
            string s = ToString();
            int n = s.LastIndexOf('.');
            if (n > 0) s = s.Substring(n + 1);
            return s;
        }

        public virtual string GetParamHint()
        {
            return "";
        }

        public enum EParamType
        {
            None,
            Channel,
            FileNAme,
            Param,
            ChannelList
        }

        public virtual EParamType GetParamType()
        {
            return EParamType.None;
        }

        public virtual bool IsSchedulerAction()
        {
            return false;
        }

        public virtual bool IsImportantCommandLineAction()
        {
            return false;
        }


        /// <summary>
        /// ObjectResult starts as true, so BoolResult reads true unless the action changes it.
        /// BoolResult casts ObjectResult, so reading it after an action has stored a non-bool value
        /// throws.
        /// </summary>
        public class ExecuteParam
        {
            public bool BoolResult
            {
                get
                {
                    return (bool)ObjectResult;
                }
                set
                {
                    ObjectResult = value;
                }
            }

            public string String = "";
            public BaseEngine.Graph Graph = null;
            public object ObjectResult = true;

            public ExecuteParam(string s)
            {
                String = s;
            }
        }

        public abstract EAction GetID();
        public abstract EActionType GetActionType();

        public abstract String GetECommandString();

        public abstract void Execute(ExecuteParam prm);

        public abstract String GetCaption();

        /// <summary>
        /// Returns the text between the first two double quotes, for example x "a b" y gives a b.
        /// With fewer than two quotes the input is returned unchanged, and an empty input gives an
        /// empty string.
        /// </summary>
        protected string ParseStrParam(string cmd)
        {
            if (cmd.Length < 1) return "";
            int n2 = cmd.IndexOf('"');
            if (n2 > -1)
            {
                int n3 = cmd.IndexOf('"', n2 + 1);
                if (n3 > n2)
                {
                    cmd = cmd.Substring(n2 + 1, n3 - n2 - 1);

                }
            }
            return cmd;
        }

        protected MyKeycode _BindKey_OS = MyKeycode.Unknown;

        protected MyKeycode _BindKey_User;
        protected string _RcKey = string.Empty;
    }
}
