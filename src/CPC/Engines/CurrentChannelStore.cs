/*
 * Static store of the channel each graph plays, keyed by the graph's UnsafeID, plus the parameters
 * of the last set-channel request. OnSetChannel and OnStop change the dictionary and _Current
 * under _Lock, then raise their events after the lock is released. OnUpdateGraphList drops entries
 * for graphs the engine no longer lists. A GraphID.Current() argument is resolved through
 * _CurrentGraph, the last concrete graph reported, so "current" lookups and lookups by explicit id
 * share the same entries.
 */
using System.Collections.Generic;
using BaseEngine;
using BaseTypes;

namespace CPC.Engines
{
    /// <summary>
    /// Remembers what each graph plays and tells the UI when the current channel changes.
    /// Main updates it on every set-channel and stop.
    /// </summary>
    public static class CurrentChannelStore
    {
        public delegate void CurrentChannelChangedHandler(SetChannelParams scp);
        public delegate void OnAfterCurrentChannelChangedOrSelectGraphHandler(GraphID graph, Channel ch);
        public delegate void OnUpdateCurrentChannelFieldsHandler(Channel ch);

        public static event CurrentChannelChangedHandler CurrentChannelChanged;
        public static event OnAfterCurrentChannelChangedOrSelectGraphHandler OnAfterCurrentChannelChangedOrSelectGraph;
        public static event OnUpdateCurrentChannelFieldsHandler OnUpdateCurrentChannelFields;

        static readonly object _Lock = new object();
        static readonly Dictionary<int, Channel> _Channels = new Dictionary<int, Channel>();
        /// <summary>
        /// Holds the Current marker itself until a concrete graph is reported by OnSetChannel or
        /// OnUpdateGraphList.
        /// </summary>
        static GraphID _CurrentGraph = GraphID.Current();
        static SetChannelParams _Current;
        /// <summary>
        /// Unlike _Current, this survives stops, so it still holds the last request that was
        /// playing.
        /// </summary>
        static SetChannelParams _LastNotStopped;

        /// <summary> what the current graph was last asked to play; null after a stop </summary>
        public static SetChannelParams CurrentPlaybackChannelParams
        {
            get { return _Current; }
        }

        public static SetChannelParams CurrentChannelParams2
        {
            get { return _Current; }
        }

        public static bool IsVodPlaybackMode
        {
            // Counts as VOD when the request forces VOD mode or names a VOD node.
            get { return _Current != null && (_Current.bForceVodMode || _Current.VodNode != null); }
        }

        public static SetChannelParams GetCurrentPlaybackParams()
        {
            return _Current;
        }

        public static SetChannelParams GetLastNotStoppedPlaybackParams()
        {
            return _LastNotStopped;
        }

        static int Key(GraphID id)
        {
            // Example: after OnSetChannel for graph 3, both GraphID.Current() and graph 3 map to
            // graph 3's UnsafeID.
            return (id.IsCurrent ? _CurrentGraph : id).UnsafeID;
        }

        public static Channel UI_GetCurrent_Channel()
        {
            return UI_GetCurrent_Channel(GraphID.Current());
        }

        public static Channel UI_GetCurrent_Channel(GraphID id)
        {
            lock (_Lock)
            {
                Channel ch;
                // Returns null when nothing is stored for that graph.
                return _Channels.TryGetValue(Key(id), out ch) ? ch : null;
            }
        }

        public static ChannelID UI_GetCurrent_ChannelID(GraphID id)
        {
            Channel ch = UI_GetCurrent_Channel(id);
            // Returns an empty ChannelID when no channel is stored.
            return ch != null ? ch.m_ID : new ChannelID();
        }

        public static Channel Engine_GetCurrentChannel()
        {
            return UI_GetCurrent_Channel();
        }

        /// <summary> a copy the caller may change </summary>
        public static Channel GetLocalCopyOfCurrentChannel(Graph graph)
        {
            Channel ch = UI_GetCurrent_Channel(graph == null ? GraphID.Current() : graph.ID);
            // Clones the channel, so the caller's edits never touch the stored object.
            return ch == null ? null : ch.CloneMe();
        }

        /// <summary> the url or file name when the current playback is not a channel </summary>
        public static string GetUriIfUriMode()
        {
            SetChannelParams p = _Current;
            // A request without a Channel is URL or file playback.
            return p != null && p.Channel == null ? p.Url : null;
        }

        public static string GetPlaybackFileName()
        {
            SetChannelParams p = _Current;
            if (p == null)
                return null;
            if (p.Channel == null)
                return p.Url;
            // The channel's own URL is returned only when Channel.IsReadableUrl accepts it.
            return Channel.IsReadableUrl(p.Channel.m_Url) ? p.Channel.m_Url : null;
        }

        internal static void OnSetChannel(SetChannelParams p, GraphID graph)
        {
            lock (_Lock)
            {
                // Invalid ids and the Current marker leave _CurrentGraph unchanged.
                if (!graph.IsInvalid && !graph.IsCurrent)
                    _CurrentGraph = graph;
                // Assigned even when p is null. _LastNotStopped changes only for playback
                // requests.
                _Current = p;
                if (p != null && p.IsPlayback)
                    _LastNotStopped = p;
                // Key is computed after _CurrentGraph is updated, so a concrete graph's entry goes
                // under its own id.
                if (p != null && p.Channel != null)
                    _Channels[Key(graph)] = p.Channel;
                else
                    _Channels.Remove(Key(graph));
            }
            // Handlers run after the lock is released and see the updated state.
            if (CurrentChannelChanged != null)
                CurrentChannelChanged(p);
            if (OnAfterCurrentChannelChangedOrSelectGraph != null)
                OnAfterCurrentChannelChangedOrSelectGraph(graph, p == null ? null : p.Channel);
        }

        internal static void OnStop(SetChannelParams p, bool all)
        {
            lock (_Lock)
            {
                // A full stop forgets every graph's channel; otherwise only the current graph's
                // entry is removed. _LastNotStopped is kept in both cases.
                if (all)
                    _Channels.Clear();
                else
                    _Channels.Remove(Key(GraphID.Current()));
                _Current = null;
            }
            if (CurrentChannelChanged != null)
                CurrentChannelChanged(p); // the stop's parameters: the subscribers read them
        }

        /// <summary>
        /// The engine reports its graphs; channels of graphs that are gone are forgotten.
        /// </summary>
        public static void OnUpdateGraphList(GraphID current, GraphDescription[] list)
        {
            lock (_Lock)
            {
                // A null list leaves this set empty, so every stored channel is forgotten.
                var alive = new HashSet<int>();
                if (list != null)
                    foreach (GraphDescription d in list)
                        alive.Add(d.m_GraphID.UnsafeID);
                // The keys are copied first, because removing entries while enumerating a
                // Dictionary's keys throws InvalidOperationException.
                foreach (int k in new List<int>(_Channels.Keys))
                    if (!alive.Contains(k))
                        _Channels.Remove(k);
                // An invalid current id keeps the previous _CurrentGraph.
                if (!current.IsInvalid)
                    _CurrentGraph = current;
            }
            if (OnAfterCurrentChannelChangedOrSelectGraph != null)
                OnAfterCurrentChannelChangedOrSelectGraph(current, UI_GetCurrent_Channel(current));
        }

        /// <summary>
        /// The PMT of the playing channel was parsed: the stored channel takes the new streams.
        /// </summary>
        public static void UpdateCurrentChannelAfterPmtParse(Channel newPmt, Channel updated)
        {
            // Only the current graph's stored channel is updated.
            Channel ch = UI_GetCurrent_Channel();
            if (ch == null || updated == null)
                return;
            // The stored object is changed in place, so anyone already holding it sees the new
            // streams.
            ch.CopyLngStreamsAndCurrentIndexes(updated);
            if (OnUpdateCurrentChannelFields != null)
                OnUpdateCurrentChannelFields(ch);
        }
    }
}
