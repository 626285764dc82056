/*
 * Defines the channel-switching actions and the channel-list selection action. `CChAction.Execute`
 * works out a target channel and switches to it. The target can be a channel ID string, `{.}`, a
 * number, a quoted or plain name, or, when the parameter is empty, the current channel. The three
 * subclasses reuse that `Execute` unchanged; each only sets `m_SetChannelType` in its constructor
 * and gives its own save name and caption. The save names here are the names the scheduler mapping
 * and the command line use to find these actions.
 */
using System;
using System.Data;
using System.Text;
using System.Windows.Forms;
using BaseEngine;
using BaseTypes;
using ChList;
using Tools;
using CPC;

namespace ElmeVex.Actions
{
	/// <summary>
	/// Plain channel switch, saved as `"CH"`. Its parameter is a channel, and it can be run by the
	/// scheduler.
	/// </summary>
	internal class CChAction : CAction
	{
		// constructor

		public CChAction()
		{
			// Starts with no key bound, so it is reached only by name, a remote key, or a binding
			// loaded later.
			m_Key = Keys.None;
                        m_ActionType = PritaRio.Actions.EActionType.ChangeChannel;
		}

		public override string GetSaveName()
		{
			return "CH";
		}
		public override string GetCaption()
		{
			return Loc.GetString("ActionChangeChannel");
		}
		public override EParamType GetParamType()
		{
			return EParamType.Channel;
		}
                public override string GetParamHint()
                {
                        return Loc.GetString("ActionHintChannelChange");
                }
                public override bool IsSchedulerAction()
                {
                        return true;
                }
                public override bool IsImportantCommandLineAction()
                {
                        return true;
                }

		// execute

                protected BaseEngine.ESetChildChannelMode m_SetChannelType;

                /// <summary>
                /// Returns the ID of the current graph afterwards, or `GraphID.Invalid()` when
                /// there is none. It returns null when an OSD dialog is open, which `ExecCmdLine`
                /// reports as 0.
                /// </summary>
                public override object Execute(string cmd)
		{

                        ChannelTree ct = ChannelList._m.GetCurrentTree();

                        if (UIApi.m_pOsdManager.Actions_IsDialogPresent(COSDManager.EDialogType.Any))
                        {
                                return null; // protect
                        }

                        bool no_force = false;

                        // Takes off a trailing `:noforce` in any letter case, so `"12:noforce"`
                        // becomes `"12"`. The parameter must be longer than the suffix, so a bare
                        // `":noforce"` is kept as it is.
                        if (cmd.Length > 8 && cmd.Substring(cmd.Length - 8, 8).ToLower() == ":noforce")
                        {
                                cmd = cmd.Substring(0, cmd.Length - 8);
                                no_force = true;
                        }

                        // simple
                       
                        Channel ch = null;

                        // An empty parameter picks the current channel but does not switch; it
                        // just reports the current graph.
                        if (cmd.Length == 0)
                        {
                                ch = CurrentGraph.GetCurrentChannel();
                        }
                        else
                        {

                                // if ChannelID

                                if (ChannelID.IsChannelID(cmd))
                                {
                                        // `{.}` switches to a channel ID whose SID is 0, and
                                        // returns whatever `ActionList_SetChannel` returns.
                                        if (cmd == "{.}")
                                        {
                                                ChannelID ch2 = new ChannelID();
                                                ch2.m_SID = 0;
                                                return UIApi._m.ActionList_SetChannel(new UIApi.CSetChannelParams(ch2, m_SetChannelType));
                                        }

                                        ChannelID ch3 = new ChannelID();
                                        // If the string looks like a channel ID but does not
                                        // parse, the code falls through and treats it as a number
                                        // or a name.
                                        if (ch3.PutFromString(cmd))
                                        {
                                                // With no-force set and a graph already showing the
                                                // channel, no switch happens and the current graph
                                                // ID is returned.
                                                if (no_force && UIApi._m.ActionList_IsPresentGraphForChannel(ch3, true))
                                                {
                                                        Graph gr = UIApi._m.ActionList_GetCurrentGraph();
                                                        return (gr == null) ? GraphID.Invalid() : gr.ID;
                                                }
                                                else
                                                {
                                                        return UIApi._m.ActionList_SetChannel(new UIApi.CSetChannelParams(ch3, m_SetChannelType));
                                                }
                                        }
                                }

                                // if number

                                if (ct != null)
                                {
                                        // Only the text between the first pair of double quotes is
                                        // kept, so `"X \"News 24\" Y"` becomes `News 24`. An
                                        // unmatched quote leaves the string unchanged.
                                        int i1 = cmd.IndexOf('"');
                                        if (i1 >= 0)
                                        {
                                                int i2 = cmd.IndexOf('"', i1 + 1);
                                                if (i2 >= 0)
                                                {
                                                        cmd = cmd.Substring(i1 + 1, i2 - i1 - 1);
                                                }
                                        }

                                        // A non-zero number is looked up first. If that finds
                                        // nothing, or the text is not a number, the text is looked
                                        // up as a name after `ParseStrParam`.
                                        int si = MyStrings.SafeToInt(cmd);
                                        if (si != 0)
                                        {
                                                ch = ChannelList._m.FindBy(si, "");
                                        }
                                        if (ch == null)
                                        {
                                                cmd = ParseStrParam(cmd);
                                                ch = ChannelList._m.FindBy(0, cmd);
                                        }

                                        if (ch != null)
                                        {
                                                if (no_force && UIApi._m.ActionList_IsPresentGraphForChannel(ch.m_ID, true))
                                                {
                                                        Graph gr = UIApi._m.ActionList_GetCurrentGraph();
                                                        return (gr == null) ? GraphID.Invalid() : gr.ID;
                                                }
                                                else
                                                {
                                                        // Unlike the ID path, the result of this switch is
                                                        // ignored, and the method reports the current graph
                                                        // afterwards.
                                                        UIApi._m.ActionList_SetChannel(new UIApi.CSetChannelParams(ch.m_ID, m_SetChannelType));
                                                }
                                        }
                                }

			}


                        // channel result

                        Graph gr2 = UIApi._m.ActionList_GetCurrentGraph();
                        return (gr2 == null)? GraphID.Invalid() : gr2.ID;
		}
	}

	// ChNew

	internal class CChNewAction : CChAction
	{
		// constructor

		public CChNewAction()
		{
                        // Same parsing and return value as `CChAction`; only the mode passed to
                        // `ActionList_SetChannel` differs.
                        m_SetChannelType = BaseEngine.ESetChildChannelMode.Child;
		}

		public override string GetSaveName()
		{
			return "ChNew";
		}
		public override string GetCaption()
		{
			return Loc.GetString("ActionChangeChannelNew");
		}

	}

        // ChBackground

        internal class CChBackgroundAction2 : CChAction
        {
                // constructor

                public CChBackgroundAction2()
                {
                        // Switches in `Background2` mode, and the scheduler reaches it under the
                        // name `"ChBg"`.
                        m_SetChannelType = ESetChildChannelMode.Background2;
                }

                public override string GetSaveName()
                {
                        return "ChBg";
                }
                public override string GetCaption()
                {
                        return Loc.GetString("ActionChangeChannelBg");
                }

        }

        // ChBgRecord

        internal class CChBackgroundRecordAction : CChAction
        {
                // constructor

                public CChBackgroundRecordAction()
                {
                        // Switches in `BackgroundRecord` mode, and the scheduler reaches it under
                        // the name `"ChBgRecord"`.
                        m_SetChannelType = ESetChildChannelMode.BackgroundRecord;
                }

                public override string GetSaveName()
                {
                        return "ChBgRecord";
                }
                public override string GetCaption()
                {
                        return Loc.GetString("ActionChangeChannelRecordBg");
                }

        }

	// SetChannelList

	internal class CSetChannelListAction : CAction
	{
		// constructor

		public CSetChannelListAction()
		{
                        // Shares the `ChangeChannel` action type with the switch actions, but it
                        // selects a channel list instead of a channel.
                        m_ActionType = PritaRio.Actions.EActionType.ChangeChannel;
		}

                public override string GetSaveName()
                {
                        return "SetChannelList";
                }

                public override string GetCaption()
                {
                        return Loc.GetString("ActionSetChannelList");
                }

		public override string GetParamHint()
		{
			return Loc.GetString("ActionHintSetChannelList");
		}

                public override EParamType GetParamType()
                {
                        return EParamType.ChannelList;
                }

                public override bool IsSchedulerAction()
                {
                        return true;
                }


                public override object Execute(string cmd)
                {
                        // Passes the list name through `ParseStrParam` and returns the result of
                        // `SelectList` unchanged.
                        return ChannelList._m.SelectList(ParseStrParam(cmd), true);          
                }

        }

}
