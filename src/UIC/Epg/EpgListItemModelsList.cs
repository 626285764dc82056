/*
 * Holds the rows of one channel's EPG list and rebuilds them from that channel's events, inserting
 * a day-header row each time the local date changes unless a custom flag turns grouping off. Rows
 * are made through a replaceable factory, so callers can swap in derived row types. The list also
 * keeps the recording intervals used for the row marks and can find the row for a given UTC time.
 * The event collection is read under its own lock while the rows are built.
 */
using System;
using System.Collections.Generic;
using UIC.Epg.ProgTime;
using EPG.Data;
using CPC.Scheduler;
using CPC.TV;
using BaseTypes;
using CPC.Customization;


namespace UIC.Epg
{
    public class EpgListItemModelsList : List<EpgEventItemModel>
    {
		/// <summary>
		/// Replaced by a new, empty set when UpdateRecordInterval gets a null channel.
		/// </summary>
		internal SchedulerTimeIntervals _RecordInterval = new SchedulerTimeIntervals();
        public SchedulerTimeIntervals RecordIntervals { get { return _RecordInterval; } }

        
        public IItemFactory ItemFactory = new DefItemFactory();



        #region ctor
        public EpgListItemModelsList()
        {
        }
        #endregion

        #region Method accessing to each other
        /// <summary>
        /// Returns the row index or -1. With near false, only a row whose event covers the time is
        /// found, start inclusive and end exclusive. With near true, a time before the first row
        /// gives index 0, one after the last row's start gives the last index, and otherwise the
        /// first row whose end is at or after the time is returned.
        /// </summary>
        public int FindItemByTime(DateTime utc, out EpgEventItemModel evResult, bool near)
        {

            evResult = null;
            // Converted to seconds once so that the loops compare against the events' second-based
            // start and end values.
            int utc_sec = EpgEvent.DataTime2Seconds(utc);


            if(near && Count>0)
            {
                EpgEventItemModel item = (EpgEventItemModel)this[0];
                if(item.Event.UtcTimeAsDT>utc)
                {
                    evResult = item;
                    return 0;                                               
                }
                    
                item = (EpgEventItemModel)this[Count-1];
                if(item.Event.UtcTimeAsDT<utc)
                {
                    evResult = item;
                    return Count-1;                                               
                    
                }
                    
                int ix = 0;   
                foreach (EpgEventItemModel item2 in this)
                {
                    EpgEvent ev = item2.Event;
                    if (utc_sec <= ev.UtcEndTimeSec)
                    {
                        evResult = item2;
                        return ix;
                    }
                    ix++;
                }
                
                
            }
            else
            {
                int ix = 0; 
                foreach (EpgEventItemModel item2 in this)
                {
                    EpgEvent ev = item2.Event;
                    if (utc_sec >= ev.UtcTimeSec && utc_sec < ev.UtcEndTimeSec)
                    {
                        evResult = item2;
                        return ix;
                    }
                    ix++;
                }
            }
            return -1;
        }


        /// <summary>
        /// A null channel resets the record intervals to an empty set, and later calls can fill
        /// them again; every item is still asked to refresh its record mark color.
        /// </summary>
        public void UpdateRecordInterval(EpgChannel ch)
        {
            if (ch == null)
            {
                _RecordInterval = new SchedulerTimeIntervals();
                return;
            }
            List<ChannelID> chList = new List<ChannelID>();
            // Only this channel's ID is passed, so intervals are refreshed for the one channel
            // shown.
            chList.Add(ch.OrigenalChannel.m_ID);

			if (_RecordInterval != null)
            	_RecordInterval.UpdateRecordIntervals(chList);

            // Each row re-reads its mark color from the refreshed intervals.
            foreach (EpgEventItemModel ev in this)
            {
                ev.UpdateRightMarkColor();
            }
            
        }





        #endregion
        public void CreateList(EpgChannel epgChannel, EpgEventItemModel.EpgEventItemModelParams prms)
        {

            EpgEventList events = epgChannel == null ? null : epgChannel.Events;
			
            // When the custom flag allows more than today's events, a channel with no schedule
            // falls back to its archive timeline.
            if (events == null && epgChannel != null && !CpcEnginesCustomManager.Current.GetDefault_BoolValue(ECpcBool.IsEnabledOnlyTodayEventsForEpg))
            // если расписания для канала нет пробуем взять архив 
            {

                events = epgChannel.GetEventsOrArchiveTimeline();
            }
            // The channel is stored in the shared parameters before any row is made, so every row
            // built below refers to it.
            prms.EpgChannel = epgChannel;
            Clear();

            

            if(events != null)
            {
                // Held for the whole build, so the event collection cannot change while it is
                // being walked.
                lock (events.csEvents)
                {
                    if (events.Events.Count > 0)
                    {
                        // Без экранов группировки по датам фиктивные записи подставлять не нужно
                        if(CPC.Customization.Manager.Current.IsUicFlag(CPC.Customization.BaseCustom.EUicFlag.NotGroupEpgList))
                        {
                            foreach (EpgEvent ev in events.Events)
                            {                                
                                Add(ItemFactory.CreateItem(prms, ev));
                            }
                        } else 
                        {
                            // if need group by days: запихиваем фиктивные записи если это необходимо
                            DateTime curDay_local = events.Events[0].UtcTimeAsDT.ToLocalTime().Date;						
							//Добавление первого подзаголовка дат (первая)
							Add(ItemFactory.CreateItem(prms, EpgEvent.CreateFakeEventForDayHeader(curDay_local.ToString("ddd, yyyy MMM d"))));
							
                            foreach (EpgEvent ev in events.Events)
                            {
                                // Example: events at 23:30 and 00:15 local time on the next day
                                // give header, event, header, event.
                                DateTime nextDay_local = ev.UtcTimeAsDT.ToLocalTime().Date;						
                                // если не равны даты между двумя табликами переподставляем фиктивную запись 
                                if (nextDay_local != curDay_local)
                                {
                                    curDay_local = nextDay_local;
                                    Add(ItemFactory.CreateItem(prms, EpgEvent.CreateFakeEventForDayHeader(curDay_local.ToString("ddd, yyyy MMM d"))));
                                }

                                EpgEventItemModel evm = ItemFactory.CreateItem(prms, ev);
                                Add(evm);
                            } 
                        }                     
                    }
                }
            }
        }

        /// <summary>
        /// Replaces the rows as given, with no day headers added and no factory used.
        /// </summary>
        public void ApplyList(List<EpgEventItemModel> items)
        {
            Clear();
            AddRange(items);
        }
        /// <summary>
        /// Default factory; assign ItemFactory to produce a derived row type instead.
        /// </summary>
        private class DefItemFactory : IItemFactory
        {
            public EpgEventItemModel CreateItem(EpgEventItemModel.EpgEventItemModelParams p, EpgEvent ev)
            {
                return new EpgEventItemModel(p, ev);
            }
        }
        public interface IItemFactory
        {
            EpgEventItemModel CreateItem(EpgEventItemModel.EpgEventItemModelParams p, EpgEvent ev);
        }
    }
}
