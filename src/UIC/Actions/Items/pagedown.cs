/*
 * Declares the page-down cursor action, bound by default to the OS PageDown key with no user key
 * and no remote key. Execute does nothing in this class. The action mainly carries its ID,
 * caption, command string and key binding.
 */
using System.Text;
using UIC.PlatformDepended;
using static CPC.Loc;
using CPC.Engines;
using BaseEngine;
using UIC.DialogPanels;
using UIC.LeftSide;
using System.Windows.Forms;
using UIC.MenuModels;
using UIC.AppWindows;
using UIC;
using UIC.RightSide;
using static CPC.PlatformDepended;
using CPC.Scheduler;
using CPC.Engines.MultiChannel;
using CPC.Engines.Storage;

namespace UIC.Actions.Items
{
    public class PageDown : BaseAction
    {
        /// <summary>
        /// These are public static mirrors of the binding, readable without an instance. They are
        /// shared by all PageDown objects.
        /// </summary>
        public static MyKeycode StaticKeyUser;
        public static MyKeycode StaticKeyOS;

        public PageDown()
        {
            SetBindUserKey(MyKeycode.Unknown, MyKeycode.PageDown, "");
        }

        /// <summary>
        /// Every call, including the one from the constructor, overwrites the static copies before
        /// delegating to the base. The most recently configured instance therefore determines the
        /// static values.
        /// </summary>
        public override void SetBindUserKey(MyKeycode useKey, MyKeycode osKey, string rcKey)
        {
            StaticKeyOS = osKey;
            StaticKeyUser = useKey;

            base.SetBindUserKey(useKey, osKey, rcKey);
        }

        public override string GetCaption()
        {
            return g.GetString("Action_PageDown");
        }

        public override EAction GetID()
        {
            return EAction.PageDown;
        }

        public override EActionType GetActionType()
        {
            return EActionType.Cursor;
        }

        public override string GetECommandString()
        {
            return "Down10x";
        }


        public override void Execute(ExecuteParam prm)
        {

        }
    }
}
