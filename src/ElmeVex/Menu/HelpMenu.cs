/*
 * Adds a help-menu entry that opens a compiled help file, preferring the copy in a subfolder named
 * after the current thread's culture over the one in the root path. A separate routine, unless a
 * customization flag disables auto update, gathers update-check tasks into a list and shows them
 * in a progress dialog.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Diagnostics;

using UIC.Helpers;
using UIC.MenuModels;
using UIC.MenuModels.TopMenus;
using ElmeVex.CD;
using ExchangeHub;



namespace ElmeVex.Menu
{
  class HelpMenu : UicHelpMenu
  {

    protected override void AddOfflineHelp (UicMenuItemList list)
    {
      list.AddProcItem (PLoc.GetString ("MF_MM_Help_Offline Manual (Short)"), () => ShowOfflineManual ());
    }


    private void ShowOfflineManual ()
    {
      var name = String.Format ("{0}help.chm", CMyOptions.GetMyRootPath ());
      // The invariant culture has an empty name and keeps the root file; for "de-DE" the candidate
      // is root path + "de-DE\help.chm".
      if (!String.IsNullOrEmpty (System.Threading.Thread.CurrentThread.CurrentCulture.Name))
      {
        var localFile = String.Format ("{0}{1}\\help.chm", 
                          CMyOptions.GetMyRootPath (), 
                          System.Threading.Thread.CurrentThread.CurrentCulture.Name);
        if (File.Exists (localFile))
          name = localFile;
      }

      // Any exception from launching the file is swallowed, and only an error beep follows.
      try
      { Process.Start (name); }
      catch
      { GuiSounds.ErrorBeep (); }
    }

    private static void DoCheckForUpdates ()
    {
      if (Customization._m.GetFlag (Customization.EFlags.DisableAutoUpdate, false))
        return;
      var tskL = new List<Task> ();
      // CheckAll fills tskL, and the dialog then receives that same list.
      TaskManager._m.CheckAll (Task.EForceMode.Report, tskL, UpdateProviderRequestParams.EIntervalMode.CheckAlways);
      DownloadingProgressForm.MyShowDialog (MainForm._m, tskL, true);
    }

  }
} // namespace
