/*
 * Assorted app-level helpers: version text, starting a full update, replaying the current channel,
 * deleting a file with playback stopped first when it is playing, listing deleted channels for
 * undelete, and formatting EPG event descriptions with an age rating.
 */
using BaseEngine;
using BaseTypes;
using ChList;
using ChList.Storage;
using PritaRio;
using System;
using System.Collections.Generic;
using System.IO;
using NoPCL.Ext;
using ExchangeHub;
using CPC.UI.UIChList;
using CPC.Engines;

namespace CPC.Helpers
{
    public class MyFunctions
    {

        public static string GetFullVersionString()
        {
            // The edition text is appended directly after the version, with no separator.
            return AppVersion.Get() + Customization.Manager.Current.GetAppEdition();
        }

        public static void Update()
        {
            // Channels with no provider are removed before the update tasks are collected.
            ChList.ChannelList._m.RemoveChannelsWithoutProviders();

            var allupd = new List<ExchangeHub.Task>();
            // The three update kinds are requested together at normal interval mode; CheckAll
            // fills allupd and the tasks are queued afterwards.
            ExchangeHub.TaskManager._m.CheckAll(
                   ExchangeHub.Task.EForceMode.UpdateChannelLists | 
                   ExchangeHub.Task.EForceMode.UpdateEpg | 
                   ExchangeHub.Task.EForceMode.UpdateModulesAndOtt, 
            allupd, ExchangeHub.UpdateProviderRequestParams.EIntervalMode.Normal);
            TaskManager._m.AddTasks(allupd);
        }

        public static void DoTryChannelAgain()
        {
            var param = CurrentChannelStore.GetCurrentPlaybackParams();
            if (param != null)
            {
                // Replays the last playback parameters without showing channel info again; nothing
                // happens when none are stored.
                param.bForceShowChannelInfo = false;
                Engines.Main.SetCurrentChannel(param);
            }
        }

        public static void SafeDeletePlaybackFile(NoPCL.PclFile name)
        {
            var playbackstarts = CurrentChannelStore.GetPlaybackFileName();
            if (playbackstarts != null)
            {
                playbackstarts = Path.GetFileName(playbackstarts);
                // Only file names are compared, ignoring case by current culture; when they match,
                // all playback stops before the delete.
                if (name.GetShortFileName2().Equals(playbackstarts, StringComparison.CurrentCultureIgnoreCase))
                {
                    Main.SetCurrentChannel(Engines.SetChannelParams.ParamsForStopAll());
                }
            }

            // Deleting is attempted only for an existing file, and an exception from the delete is
            // caught and not passed on.
            if (name.IsExists())
            {
                try
                {
                    name.DeleteFile();
                }
                catch { }
            }
        }

        /// <summary>
        /// Returns null, not an empty list, when there is no current tree or it has no deleted
        /// channels.
        /// </summary>
        public static List<Node> GetListForUndelete()
        {
            ChannelTree current_tree = ChannelList._m.GetCurrentTree();
            if (current_tree == null)
                return null;

            List<Channel> l = current_tree.GetDeletedChannels();
            if (l == null || l.Count == 0)
                return null;
            List<Node> lres = new List<Node>();
            foreach (Channel ch in l)
            {
                lres.Add(new Node(ch));
            }
            return lres;
        }

        #region epg extension
        public static string GetEventDesriptionForList(EpgEvent ev, EpgEventText text)
        {
            string s = text.Description;
            // A positive rating adds its age, so rating 16 turns "News" into "News (16+)"; 0 or
            // less adds nothing.
            if (ev.ParentControl > 0)
            {
                s += string.Format(" ({0}+)", ev.ParentControl);
            }
            return s;
        }

        public static string GetEventFullDesriptionForList(EpgEvent ev, EpgEventText text)
        {
            string s = text.Description;
            if (ev.ParentControl > 0)
            {
                s += string.Format(" ({0}+)", ev.ParentControl);
            }
            if (!string.IsNullOrEmpty(text.AdditionDescription))
            {
                // The extra description goes on a new line after the rated text.
                s += "\r\n" + text.AdditionDescription;
            }
            return s;
        }

        #endregion
    }
}
