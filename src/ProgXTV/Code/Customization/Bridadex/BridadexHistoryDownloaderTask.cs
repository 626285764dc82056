/*
 * Downloads one version source for the version checker, parses its JSON for the version, date,
 * description and installer address, and passes the result to the shared checker's OnNewVersion. A
 * failed download or missing text reports empty parameters so that the checker's countdown still
 * advances.
 */
using ExchangeHub;
using ExchangeHub.AppUpdate;
using static ExchangeHub.Task;
using System;
using System.Collections.Generic;
using System.Text;
using Tools;

namespace ProgXTV.Code.Customization.Bridadex
{
  class BridadexHistoryDownloaderTask : HistoryBaseDownloaderTask
  {
    public BridadexHistoryDownloaderTask(EForceMode mode, NewVersionEventHandler ev, String url, int index) : base(mode, url, ev)
    {
      // The index suffix gives each source's task a different class id.
      m_UniqClassID += index.ToString();
    }

    public override void OnFinish(EResult result, List<Task> newTasks)
    {
      // The base class finishes first; on any result other than Done the checker is told this
      // source found nothing.
      base.OnFinish(result, newTasks);
      if (result != EResult.Done)
        ((BridadexVersionCheckerCreator)VersionCheckerCreator._m).OnNewVersion(new VersionParams());
    }
    protected override void ParseHistoryText(String[] text)
    {
      if (text == null)
      {
        ((BridadexVersionCheckerCreator)VersionCheckerCreator._m).OnNewVersion(new VersionParams());
        return;
      }        
      StringBuilder sb = new StringBuilder();
      foreach (String line in text)
        sb.AppendLine(line);

      bool bFlagInterestVersions = false;
      VersionInfo vi_LastNotInterest = TaskManager._m.NewVersionNotificator.GetLastNotInterestingVersion(bFlagInterestVersions);
      
      JsonReader json_text = new JsonReader(sb.ToString());

      VersionParams vp = new VersionParams();
      List<string> Comments = new List<string>();

      try
      {
        String property = null;
        Boolean bEnd = true;
        // Reads at most 1000 tokens. A string or numeric value is assigned by the most recent
        // property name, compared in lower case, so a later matching name anywhere in the document
        // overrides an earlier one.
        for (int i = 1000; json_text.Read() & bEnd && i > 0; i--)
        {
          JsonReader.EToken value;
          switch (value = json_text.Token)
          {
            case JsonReader.EToken.PropertyName:
              property = json_text.PropertyName;
              break;
            case JsonReader.EToken.Numeric:
            case JsonReader.EToken.String:
              if (property != null)
              {
                switch (CfgString.ToLower(property))
                {
                  case "version": vp.LastVersionOnSite = json_text.Value; break;
                  case "date": vp.Date = json_text.Value; break;
                  // The description becomes the only comment line.
                  case "description": vp.Comments = new List<String>(); vp.Comments.Add(json_text.Value); break;
                  case "url": vp.InstallerUrl = json_text.Value; break;
                }
              }
              break;
          }
        }
      }
      catch (Exception ex)
      {
        // A parse error is logged, and the fields read so far are still reported.
        TaskManager._m.m_Log.WriteLine("BridadexHistoryDownloaderTask crash: " + ex.ToString());
      }

      if(!string.IsNullOrEmpty(vp.InstallerUrl))
        if (vp.InstallerUrl.IndexOf("://") < 0)
        {
          int i = m_Url.IndexOf("://");
          if (i > 0)
          {
            i = m_Url.IndexOf("/", i + 3);
            if (i > 0)
              vp.InstallerUrl = m_Url.Substring(0, i) + vp.InstallerUrl;
            else
              vp.InstallerUrl = m_Url + vp.InstallerUrl;
          }
        }
      ((BridadexVersionCheckerCreator)VersionCheckerCreator._m).OnNewVersion(vp);
        
    }
  }
}
