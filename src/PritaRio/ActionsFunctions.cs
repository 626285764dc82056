/*
 * Starts recording the graph's current channel once checks pass: a record directory must be
 * obtained, a clip download may take over or stop it, and a limit check must succeed. An empty
 * file name is built from the format, channel, current EPG item and local time.
 */
using System;

using BaseEngine;

using ExchangeHub;

using Tools;

namespace PritaRio
{
  public class ActionsFunctions
  {
    public static RecordProcessID Record(bool IsScheduler, Graph graph, ref string FileName, DateTime utcEndOfClip, BaseEngineCP.ESchedulerCommand finalAction, string fnameFormat, out ERecordResult rr)
    {
      // Stays -1 on early null returns that set no specific result.
      rr = (ERecordResult)(-1);
      if (ProvidersEngine.ProvidersEngineInterface.BackApi.GetRecordDirectoryAndAsk() == null)
        return null;

      var crChannel = graph.GetCurrentChannel();
      if (string.IsNullOrEmpty(FileName))
      {
        RecordFileNameGenerator.EpgParams epg = null;
        if (crChannel != null)
          epg = EPG.EpgInstance.GetEpgItemForRecord(crChannel.m_ID, CrossPlatformCpp.ChannelTime.UtcNow());
        FileName = RecordFileNameGenerator._m.Make(fnameFormat, crChannel, epg, DateTime.Now);
      }

      if(crChannel != null)
      {
        bool continueRecord;
        if (ClipsDownloadManager.TryRecordOverClipDownload(graph, crChannel, out continueRecord))
        {
          rr = ERecordResult.rrDontContinueClipRecord;
          return null;
        }
        if(!continueRecord)
          return null;
      }

      if(!CPC.Engines.CpcEnginesManager.Owner.CheckAndShowLimitMessage(false))
      {
        rr = ERecordResult.rrNotEnabledInPerspective;
        return null;
      }

      // FileName is replaced by the name the graph reports.
      return graph.StartRecord(FileName, out FileName, ref rr, !IsScheduler, utcEndOfClip, (int)finalAction);
    }
  }
}
