/*
 * Polls the current graph for a playback snapshot, keeps the latest one in a static, and raises
 * notifications from it. UpdateStaticByTimer passes each snapshot to UpdateStatus. It raises
 * NoKeyChanged when bNoKey differs from the stored value, then stores the snapshot. Last, it
 * raises OnSomeStateChanged when IsMoreOneStream or the playback mode differs. Adding, removing
 * and raising OnSomeStateChanged all lock the same object. With no current graph, nothing is
 * raised and LastValue keeps its old snapshot.
 */
#define TIMING2
using System;
using ElmeVex;

using BaseTypes;
using BaseEngine;




namespace CPC.Engines
{
    //-----------------------------------------------------------------------------
    public class GraphPlaybackInfo
    {
        public ETunerTypes TunerType;
        public SignalInfo Signal = new SignalInfo();
        public Boolean bIsPaused;
        public Boolean bIsCrypted2;
        public Boolean bNoKey;

        public Boolean IsMoreOneStream;
        public EEnginePlayBackMode EnginePlayBackMode;
        public Boolean bIsTS;
        
		
        public EVideoFormatType VideoType = EVideoFormatType.None;

        //--------------------
        public GraphPlaybackInfo()
        {
            // -1 marks lock, presence and quality as unknown until they are filled in.
            Signal.m_bSignalLockedOrMinus = -1;
            Signal.m_bSignalPresentOrMinus = -1;
            Signal.m_QualityOrMinus = -1;
        }
        //--------------------
        public static GraphPlaybackInfo LastValue { get { return _LastValue; } }
        //--------------------
        public static void ResetLastValue()
        {
            // After a reset, the next poll with a graph always raises OnSomeStateChanged, and
            // raises NoKeyChanged if its snapshot is non-null.
            _LastValue = null;
        }

        //--------------------
        //        static
        //--------------------
        private static GraphPlaybackInfo _LastValue = null;
        //---------------------
        public delegate void OnSomeStateChangedHandler();

        /// <summary>
        /// A boxed integer used only as the lock target for OnSomeStateChanged.
        /// </summary>
        private static Object csOnSomeStateChanged = 1;
        //------------------
        private static event OnSomeStateChangedHandler OnSomeStateChanged = null;
        //------------------
        public static void OnSomeStateChanged_AddEvent(OnSomeStateChangedHandler p)
        {
            lock (csOnSomeStateChanged) { OnSomeStateChanged += p; }
        }
        public static void OnSomeStateChanged_RemoveEvent(OnSomeStateChangedHandler p)
        {
            lock (csOnSomeStateChanged) { OnSomeStateChanged -= p; }
        }

        //------------------
        public delegate void UpdateStatusHandler(GraphPlaybackInfo state);
        public static event UpdateStatusHandler UpdateStatus = null;
        // Raised with the new value when the "no key" state of the stream changes.
        public static event Action<bool> NoKeyChanged = null;

        //-------------------------
        public static GraphPlaybackInfo UpdateStaticByTimer()
        {
            GraphPlaybackInfo curr = null;

            Graph graph = Main.GetCurrentGraphForRedesign();
            if (graph != null)
            {
                curr = graph.XtvGraph_GetGraphPlaybackInfo(false);
                if (UpdateStatus != null)
                {
                    UpdateStatus(curr);
                }

                // A null on either side counts as a change, so a null snapshot or the first poll
                // after a reset raises OnSomeStateChanged.
                bool b = (curr == null || _LastValue == null
                               || curr.IsMoreOneStream != _LastValue.IsMoreOneStream || !(curr.EnginePlayBackMode == _LastValue.EnginePlayBackMode));

                // For example, stored false and current true raises NoKeyChanged(true); a null
                // snapshot raises nothing here.
                if (curr != null && NoKeyChanged != null && (_LastValue == null || curr.bNoKey != _LastValue.bNoKey))
                    NoKeyChanged(curr.bNoKey);

                // Stored before OnSomeStateChanged runs, so its handlers read the new snapshot
                // through LastValue.
                _LastValue = curr;

                if (b)
                {
                    lock (csOnSomeStateChanged)
                    {
                        if (OnSomeStateChanged != null)
                        {
                            OnSomeStateChanged();
                        }
                    }
                }
            }
            // Null when there is no current graph or the graph returned no snapshot.
            return curr;
        }//

    }//
}
