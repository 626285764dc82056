/*
 * List of delivery-system entries that sorts itself in ascending FrequencyHZ order, using itself
 * as comparer, and decides whether two frequencies belong to the same transponder.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using MyEnums;

namespace ElmeVex 
{
    class DeliverySystemInfoList : List<MeldaTraDevModel.DeliverySystemInfo>, IComparer<MeldaTraDevModel.DeliverySystemInfo>
    {

        
        public static int MAX_FREQ_DELTA_FOR_SAME_TR=3500;
        public int Compare(MeldaTraDevModel.DeliverySystemInfo x, MeldaTraDevModel.DeliverySystemInfo y)
        {
            return x.FrequencyHZ - y.FrequencyHZ;
        }

        public DeliverySystemInfoList():base()
        {

        }

        /// <summary>
        /// Frequencies match when they differ by less than MAX_FREQ_DELTA_FOR_SAME_TR. For example,
        /// 10000 and 13000 match, while 10000 and 13500 do not. Polarisation must also match, but
        /// only for DVB-S2.
        /// </summary>
        public bool CompareFrequency(int f1, bool pol1, int f2, bool pol2,_EDeliverySystem sys)
        {
            if(sys== _EDeliverySystem.SYS_DVBS2)
                return pol1==pol2 && Math.Abs(f1 - f2) < MAX_FREQ_DELTA_FOR_SAME_TR;
            else
                return Math.Abs(f1 - f2) < MAX_FREQ_DELTA_FOR_SAME_TR;
        }

        public void Sort()
        {
            base.Sort(this);
        }
    }
}
