/*
 * Removes duplicate DVB-S transponders from a scanned channel list. The list is sorted by
 * transponder ID and cut into runs that share one ID. Each run is compared with the run before it,
 * and when both carry the same channels the earlier run's channels are removed from the list in
 * place.
 */
using System;
using System.Collections.Generic;
using BaseTypes;

namespace CPC.Scanner
{
    public class CheckChannelsDupes
    {

        static int CheckDvbSTransponderCopes_SortHelper(Channel a, Channel b)
        {
            return a.m_ID.m_SID - b.m_ID.m_SID;
        }

        static int SortDvbsByFreqCompare(Channel a, Channel b)
        {
            return a.m_ID.m_TransponderID.CompareTo(b.m_ID.m_TransponderID);
        }

        static bool CompareLists(List<Channel> PrevList, List<Channel> currentList, List<int> FreqList,
            List<Channel> TotalList)
        {
            // Sorting by service ID makes the positional compare below valid. PrevList was sorted
            // the same way back when it was the current run.
            currentList.Sort(CheckDvbSTransponderCopes_SortHelper);

            // Two runs match only when their counts are equal and nonzero and, at every position,
            // the service ID, PCR PID, TID and caption are identical.
            if (PrevList.Count > 0 && currentList.Count == PrevList.Count)
            {
                bool eq = true;
                for (int j = 0; j < PrevList.Count; j++)
                {
                    Channel ch = PrevList[j];
                    Channel ch2 = currentList[j];


                    if (ch.m_ID.m_SID != ch2.m_ID.m_SID
                        || ch.m_PCR_PID != ch2.m_PCR_PID
                        || ch.m_TID != ch2.m_TID
                        || ch.m_Caption != ch2.m_Caption)
                    {
                        eq = false;
                        break;
                    }
                }

                if (eq)
                {
                    FreqList.Add(PrevList[0].m_Frequency);
                    FreqList.Add(currentList[0].m_Frequency);

                    foreach (Channel ch in PrevList)
                        TotalList.Remove(ch);
                }
                return eq;
            }
            return false;
        }

        public static void CheckDvbSTransponderDupes(List<Channel> list)
        {
            if (list.Count < 1)
                return;
            // Only the first channel is checked, so a list that starts with a non-DVB-S channel is
            // left untouched.
            if (list[0].m_TunerType != ETunerTypes.DVB_S)
                return;

            list.Sort(SortDvbsByFreqCompare);
            List<int> ToDeletefreqList = new List<int>();
            List<Channel> PrevList = new List<Channel>();
            List<Channel> currentList = new List<Channel>();

            ChannelID prevTran = list[0].m_ID;
            currentList.Add(list[0]);
            for (int i = 1; i < list.Count; i++)
            {
                if (list[i].m_ID.m_TransponderID == prevTran.m_TransponderID)
                {
                    currentList.Add(list[i]);
                }
                else
                {
                    int listprecount = list.Count;
                    CompareLists(PrevList, currentList, ToDeletefreqList, list);
                    // Removing the previous run shifts later items left, so i moves back by the
                    // number removed and stays on the first channel of the new run. Example: i =
                    // 10 with a run of 3 removed gives i = 7.
                    i -= listprecount - list.Count;
                    PrevList.Clear();
                    PrevList.AddRange(currentList);
                    currentList.Clear();
                    prevTran = list[i].m_ID;
                    currentList.Add(list[i]);
                }

            }
            // The loop only compares when a new run starts, so the final run is compared here.
            CompareLists(PrevList, currentList, ToDeletefreqList, list);

        }
    }
}
