using System;
using System.Collections.Generic;
using BaseTypes;

namespace EPG.UI
{
    public enum ERender
    {
        //ничего не выводить(отображения для всех)
        None,
        //список отображений EpgCaptionListDisp
        EpgCaptionsList,
        //грид отображение DispVerticalAndHorizontal
        Grid = 3,
        //отображения синхронизируемые с журналом ввода данных
        EpgMagazineList
    }

    public enum ESchedulerEventTypes
    {
        /// <summary>
        /// Запись
        /// </summary>
        Record,
        /// <summary>
        /// Команда
        /// </summary>
        Command,
        /// <summary>
        /// Напоминание
        /// </summary>
        Reminder
    }

    public enum EChannelsFilter
    {
        /// <summary>
        /// Последние каналы из архива
        /// </summary>
        CurrentChannelList,
        /// <summary>
        /// Последняя открытие папка
        /// </summary>
        CurrentFolder,
        /// <summary>
        /// Журнал редатирования
        /// </summary>
        AllFromFromMgazine
    }

    /// <summary>
    /// One scheduler entry for a channel, with times in UTC as the field names show.
    /// </summary>
    public struct SchedulerTimeInterval
    {
         public ChannelID ChannelID;
         public DateTime UtcStart;
         public DateTime UtcEnd;
         public ESchedulerEventTypes Type;
    }

    public interface IEpgRenderBackAPI
    {
        Channel IEpgRenderBackAPI_GetCurrentChannel();

        /// <summary>
        /// The time is passed in UTC, as the parameter name shows; the bool return reports whether
        /// the switch took effect.
        /// </summary>
        bool IEpgRenderBackAPI_SetCurrentChannel(ChannelID id, DateTime utctime);

        /// <summary>
        /// Each registration should be paired with an unregistration using the same handler.
        /// </summary>
        void IEpgRenderBackAPI_SchedulerTableChanged_EventRegistration(EventHandler proc);

        void IEpgRenderBackAPI_SchedulerTableChanged_EventUnRegistration(EventHandler proc);

        //возвращает информамцию загрузки временной линии архива
        //EpgCaptionsList_Schedule_And_Download
        List<SchedulerTimeInterval> IEpgRenderBackAPI_GetSchedulerIntervals(List<ChannelID> listID, DateTime begin, DateTime end);

        //возвращает начало и конец архива для канала
        bool IEpgRenderBackAPI_GetArchiveBounds(ChannelID id, ref DateTime utcBegin, ref DateTime utcEnd);
    }
}
