/*
 * Holds delivery system records gathered while scanning, each with one or more frequencies, and
 * turns them into transponders. Frequencies closer than MAX_FREQ_DELTA_FOR_SAME_TR, with equal
 * polarization on DVB-S, count as one transponder. AddNewDeliverySystemInfoList uses that test to
 * merge incoming records, and GetNewItems uses it to keep only unseen transponders. The list is
 * also its own comparer, so SortByFreq orders records by first frequency, and
 * WriteTranspondersToFile saves one semicolon-separated line per record.
 */
using System;
using System.Collections.Generic;
using System.IO;
using NoPCL;
using BaseTypes;
using BaseEngine;

namespace CPC.Scanner
{
    public class DeliverySystemInfoList : List<DeliverySystemInfo>, IComparer<DeliverySystemInfo>
    {
        /// <summary>
        /// The test is strict: 11000 and 13000 match, but 11000 and 14500 differ by exactly 3500
        /// and do not.
        /// </summary>
        static int MAX_FREQ_DELTA_FOR_SAME_TR = 3500;

        public int Compare(DeliverySystemInfo x, DeliverySystemInfo y)
        {
            // Only the first frequency is used, so every sorted item needs a non-empty m_Freq.
            return x.m_Freq[0] - y.m_Freq[0];
        }

        /// <summary>
        /// Returns each expanded transponder that matches nothing in old_tr_list and nothing
        /// already returned. Near-equal duplicates inside this list are therefore dropped too, and
        /// the first of each group wins.
        /// </summary>
        public List<TransponderInfo> GetNewItems(List<TransponderInfo> old_tr_list, ETunerTypes type)
        {
            List<TransponderInfo> new_tr_list = new List<TransponderInfo>();

            foreach (var tr in GetTransponderList())
            {
                bool bFound = false;

                foreach (var tr2 in old_tr_list)
                {
                    if (IsSameTransponder(tr2.m_Frequency, tr2.m_IsVertPol, tr.m_Frequency, tr.m_IsVertPol, type))
                    {
                        bFound = true;
                        break;
                    }
                }


                if (!bFound)
                {
                    foreach (var tr2 in new_tr_list)
                    {
                        if (IsSameTransponder(tr2.m_Frequency, tr2.m_IsVertPol, tr.m_Frequency, tr.m_IsVertPol, type))
                        {
                            bFound = true;
                            break;
                        }
                    }

                    if (!bFound)
                        new_tr_list.Add(tr);
                }
            }

            return new_tr_list;
        }

        public List<TransponderInfo> GetTransponderList()
        {
            List<TransponderInfo> list = new List<TransponderInfo>();


            foreach (var tr in this)
            {
                // Every frequency, including the alternates after the first, becomes its own
                // TransponderInfo carrying the record's FEC, polarization, modulation, roll-off
                // and symbol rate.
                for (int i = 0; i < tr.m_Freq.Length; i++)
                {
                    TransponderInfo ti = new TransponderInfo();
                    ti.m_DvbModulationPack.FEC = tr.m_FEC;
                    ti.m_Frequency = tr.m_Freq[i];
                    ti.m_IsVertPol = tr.m_IsVertialPolarization;
                    ti.m_DvbModulationPack.Modulation = tr.m_Modulation;
                    ti.m_DvbModulationPack.RollOff = tr.m_RollOff;
                    ti.m_SymbolRate = tr.m_SymbolRate;
                    list.Add(ti);
                }
            }
            return list;
        }


        /// <summary>
        /// Overwrites fname. An optional additional_info line comes first, then one line per record
        /// that starts with its first frequency. Any further frequencies follow the ofreq key,
        /// separated by commas.
        /// </summary>
        public void WriteTranspondersToFile(string fname, string addition_line)
        {
            List<string> lines = new List<string>();

            if (!string.IsNullOrEmpty(addition_line))
            {
                lines.Add("additional_info:" + addition_line);
            }

            for (int i = 0; i < this.Count; i++)
            {
                DeliverySystemInfo info = this[i];

                string line = info.m_Freq[0].ToString();

                // Tuner types not listed here add no type field.
                switch (info.m_TunerType)
                {
                    case ETunerTypes.ATSC:
                        line += ";type:atsc";
                        break;
                    case ETunerTypes.DVB_C:
                        line += ";type:DVB_C";
                        break;
                    case ETunerTypes.DVB_S:
                        line += ";type:DVB_S";
                        break;
                    case ETunerTypes.DVB_T:
                        line += ";type:DVB_T";
                        break;
                    case ETunerTypes.IPTV:
                        line += ";type:IPTV";
                        break;
                    case ETunerTypes.ISDB_T:
                        line += ";type:ISDB_T";
                        break;
                }
                line += ";sr:" + info.m_SymbolRate.ToString();
                if (info.m_TunerType == ETunerTypes.DVB_S)
                {
                    line += ";pol:" + (info.m_IsVertialPolarization ? "V" : "H");
                    if (info.m_IsCircual)
                        line += ";circular:1";
                    if (info.m_IsDvbS2)
                    {
                        // DVB-S2 is marked with the key line:1, and roll-off is written only in
                        // that case.
                        line += ";line:1";
                        line += ";rolloff:" + Values.RollOffAsString(info.m_RollOff);
                    }
                }

                line += ";fec:" + Values.FecAsString(info.m_FEC);
                line += ";mod:" + Values.ModulationAsString(info.m_Modulation, false);
                line += ";NID:" + info.m_NID.ToString();
                line += ";TID:" + info.m_TID.ToString();
                line += ";pos:" + info.m_SatPosition.ToString();

                if (info.m_Freq.Length > 1)
                {
                    line += ";ofreq:";
                    for (int j = 1; j < info.m_Freq.Length; j++)
                    {
                        if (j > 1) line += ",";

                        line += info.m_Freq[j].ToString();
                    }
                }
                lines.Add(line);
            }

            File.WriteAllLines(fname, lines.ToArray());
        }


        public bool IsSameTransponder(int freq_1, bool pol1, int freq_2, bool pol2, ETunerTypes type)
        {
            if (type == ETunerTypes.DVB_S)
                return pol1 == pol2 && Math.Abs(freq_1 - freq_2) < MAX_FREQ_DELTA_FOR_SAME_TR;
            else
                return Math.Abs(freq_1 - freq_2) < MAX_FREQ_DELTA_FOR_SAME_TR;
        }


        /// <summary>
        /// A null list is ignored. An incoming record is kept only when its first frequency is
        /// nonzero, its tuner type equals diseq_item's, and it matches no existing record. New
        /// records are not checked against each other, so two near-equal new records are both
        /// added.
        /// </summary>
        public void AddNewDeliverySystemInfoList(List<DeliverySystemInfo> new_list, ProviderParams diseq_item)
        {
            if (new_list == null)
                return;


            List<DeliverySystemInfo> new_list2 = new List<DeliverySystemInfo>();

            foreach (var i in new_list)
            {
                if (i.m_Freq != null && i.m_Freq[0] != 0 && i.m_TunerType == diseq_item.m_TunerType)
                {
                    bool bAdded = false;
                    foreach (var old in this)
                    {
                        if (IsSameTransponder(
                            old.m_Freq[0], old.m_IsVertialPolarization,
                            i.m_Freq[0], i.m_IsVertialPolarization,
                            diseq_item.m_TunerType))
                        {
                            bAdded = true;
                            break;
                        }
                    }

                    if (bAdded == false)
                    {
                        new_list2.Add(i);
                    }
                }
            }

            // Records are added after the loop because the loop enumerates this list, and the list
            // must not change during enumeration.
            this.AddRange(new_list2);
        }

        public void SortByFreq()
        {
            // The list passes itself as the IComparer. List.Sort is not stable, so records with
            // equal first frequencies may change order.
            this.Sort(this);
        }
    }
}
