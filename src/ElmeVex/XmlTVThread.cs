/*
 * Loads program guide data in XmlTV or JTV form from a local path, a file mask or an http address,
 * and passes each valid parsed guide to EpgStorage._m. The constructor chooses between web and
 * file access and starts a background thread that blocks until Start or Stop signals it. A Start
 * lets the thread make a single run; a Stop makes it exit without doing any work. A run reads or
 * downloads the source, unpacks .gz or .zip archives into temporary folders, parses what it finds
 * and removes the temporary files. Exceptions at each stage are caught and discarded, so a failing
 * source only yields no data.
 */
using System;
using System.Text;
using System.Net;
using System.Threading;

namespace ElmeVex
{
  public class XmlTVThread
  {
    protected string m_xmlTVAddress; // xmltv address or file
    protected Thread m_Thread;
    /// <summary>
    /// Start and Stop signal it to release the waiting thread; being auto-reset, one signal
    /// releases one wait.
    /// </summary>
    protected AutoResetEvent m_startEvent;
    /// <summary>
    /// Checked after the wait; Stop sets it before signalling, so the thread returns without
    /// processing.
    /// </summary>
    protected bool m_stopFlag;
    protected bool m_inProcess;

    public XmlTVThread(string xmlTVAddress, string proxyURI)
    {
      m_startEvent = new AutoResetEvent(false);
      if (xmlTVAddress.Length > ("http://".Length) && xmlTVAddress.Substring(0, "http".Length).ToLower() == "http")
      {
        m_webClient = new System.Net.WebClient();
        if (proxyURI + "" != "") m_webClient.Proxy = new WebProxy(proxyURI, true);
      }
      m_xmlTVAddress = xmlTVAddress;
      // The thread starts at once but only waits on m_startEvent until Start or Stop is called.
      m_Thread = new Thread(new ThreadStart(ThreadMethod));
      m_Thread.Start();
    }

    public void Start()
    {
      m_startEvent.Set();
    }

    public void Stop()
    {
      m_stopFlag = true;
      m_startEvent.Set();
    }

    /// <summary>
    /// True from the moment a started run begins; false while the thread is still waiting.
    /// </summary>
    public bool InProcess
    {
      get
      {
        return m_inProcess;
      }
    }

    static protected bool IsArchive(string fileName)
    {
      // The check ignores case, so tv.XML.GZ counts; other extensions are handled as plain guide
      // files.
      string ext = System.IO.Path.GetExtension(fileName).ToLower();
      return 
        ext == ".zip" || 
        ext == ".gz";
    }

    /// <summary>
    /// Remove readOnly attributes for files and subdirectories
    /// </summary>
    protected void RemoveReadOnlyRecursive(System.IO.DirectoryInfo dir)
    {
      // Clearing read-only lets a later recursive Directory.Delete remove these files.
      foreach (System.IO.FileInfo f in dir.GetFiles())
      {
        f.Attributes = f.Attributes & ~System.IO.FileAttributes.ReadOnly;
      }
      foreach (System.IO.DirectoryInfo subdir in dir.GetDirectories())
      {
        RemoveReadOnlyRecursive(subdir);
      }
    }

    protected void ProcessFile(string fileName)
    {
      // A .jtv path goes to the JTV reader when CSchedulerClass accepts its directory;
      // everything else is treated as a file mask for XmlTV files.
      if (System.IO.Path.GetExtension(fileName) == ".jtv" && CSchedulerClass.IsValidExtension(System.IO.Path.GetDirectoryName(fileName)))
      {
        try
        {
          XmlTV xmltv = XmlTV.FromJTV(fileName, null, 0);
          EpgStorage._m.AddXmlTV(null, xmltv, null, 0, false, false);
        }
        catch (Exception)
        {
        }
      }
      else
      {
        // The path is split into a folder and a name pattern, e.g. C:\epg\*.xml reads every
        // matching .xml file in C:\epg; a plain file name matches just that file.
        System.IO.DirectoryInfo di = new System.IO.DirectoryInfo(System.IO.Path.GetDirectoryName(fileName));
        System.IO.FileInfo[] fs = di.GetFiles(System.IO.Path.GetFileName(fileName));
        if (fs != null)
        {
          foreach (System.IO.FileInfo f in fs)
          {
            // A file that fails to load is skipped and the remaining files are still read; parsed
            // guides that are not valid are not stored.
            try
            {
              XmlTV xmltv = XmlTV.FromFile(f.FullName);
              if (xmltv.IsValid)
              {
                EpgStorage._m.AddXmlTV(null, xmltv, null, 0, false, false);
              }
            }
            catch (Exception)
            {
            }
          }
        }
      }
    }

    protected void ProcessArchive(string fileName, string folderName)
    {
      try
      {
        string ext = System.IO.Path.GetExtension(fileName).ToLower();
        if (ext == ".gz")
        {
          // GetTempFileName creates an empty file, which FileMode.Open then reopens to receive the
          // decompressed bytes in 4 KB blocks.
          string folder3 = System.IO.Path.GetTempFileName();
          System.IO.FileStream zipped = new System.IO.FileStream(fileName, System.IO.FileMode.Open);
          System.IO.FileStream unzipped = new System.IO.FileStream(folder3, System.IO.FileMode.Open);

          System.IO.Compression.GZipStream s = new System.IO.Compression.GZipStream(zipped, System.IO.Compression.CompressionMode.Decompress);
          byte[] buffer = new byte[4 * 1024];
          int numRead = 0;
          unzipped.Position = 0;
          while ((numRead = s.Read(buffer, 0, 4 * 1024)) != 0)
          {
            unzipped.Write(buffer, 0, numRead);
          }
          // The streams are closed before ProcessFile so the temp file can be read, and the file
          // is deleted afterwards; its name acts as a mask that matches only itself.
          s.Dispose();
          zipped.Dispose();
          unzipped.Dispose();

          ProcessFile(folder3);

          System.IO.File.Delete(folder3);
        }
        if (ext == ".zip")
        {
          // Zip archives are unpacked through the Shell.Application COM object by late binding:
          // NameSpace opens the archive and the target folder, Items lists the archive contents,
          // and CopyHere copies them into folderName.
          Type objType = Type.GetTypeFromProgID("Shell.Application");
          object objShell = Activator.CreateInstance(objType);
          // Get Zipped file object 
          object opt1 = objType.InvokeMember("NameSpace",
            System.Reflection.BindingFlags.InvokeMethod,
            null,
            objShell,
            new object[] { fileName });

          // Get target path object 
          object opt2 = objType.InvokeMember("NameSpace",
            System.Reflection.BindingFlags.InvokeMethod,
            null,
            objShell,
            new object[] { folderName });

          Type target = opt1.GetType();
          object obj3 = target.InvokeMember("Items",
            System.Reflection.BindingFlags.InvokeMethod,
            null,
            opt1,
            null);

          // Do unzipping. 
          target.InvokeMember("CopyHere",
            System.Reflection.BindingFlags.InvokeMethod,
            null,
            opt2,
            new object[] { obj3, 20 });

          // process unpacked jtv files
          ProcessFile(folderName + "\\*.jtv");
          // remove readonly attribute for xmltv
          System.IO.DirectoryInfo dir = new System.IO.DirectoryInfo(System.IO.Path.GetTempPath());
          // By this point the extracted .jtv files have been read from folderName; a folder in the
          // temp path named xmltv plus the archive's file name, if present, is stripped of
          // read-only flags and deleted.
          System.IO.DirectoryInfo[] dirs = dir.GetDirectories("xmltv"+System.IO.Path.GetFileName(fileName));
          if (dirs != null && dirs.Length > 0)
          {
            RemoveReadOnlyRecursive(dirs[0]);
            System.IO.Directory.Delete(dirs[0].FullName,true);
          }
        }
      }
      catch (Exception)
      {
      }
    }


    protected void ThreadMethod()
    {
      // Reset before waiting, so InProcess reads false until a run begins.
      m_inProcess = false;
      m_startEvent.WaitOne();
      if(m_stopFlag)
      {
        return;
      }
      m_inProcess = true;


      // An empty address ends the run right after it has been marked as in progress.
      if(m_xmlTVAddress + "" == "")
      {
        return;
      }


      // Assigned before any temp folder is created, so the final cleanup can remove a folder that
      // an exception left behind.
      string tempFolder = null;

      if (m_webClient == null)
      {
        // file transfer
        try
        {
          if (IsArchive(m_xmlTVAddress))
          {
            // archive, unpack
            string f2 = tempFolder = System.IO.Path.GetTempPath() + System.IO.Path.GetRandomFileName();
            // A local archive is unpacked straight into a fresh random folder under the temp path,
            // which is deleted once processed.
            System.IO.Directory.CreateDirectory(f2);
            ProcessArchive(m_xmlTVAddress, f2);
            System.IO.Directory.Delete(f2, true);
          }
          else
          {
            ProcessFile(m_xmlTVAddress);
          }
        }
        catch (Exception)
        {
        }
      }
      else
      {
        // web transfer
        try
        {
          if (IsArchive(m_xmlTVAddress))
          {
            // archive, unpack
            string f1 = tempFolder = System.IO.Path.GetTempPath() + System.IO.Path.GetRandomFileName();
            System.IO.Directory.CreateDirectory(f1);
            // A downloaded archive keeps its own file name inside f1 and is unpacked into the
            // xmltv subfolder, so the extension check in ProcessArchive still sees .zip or .gz.
            string f2 = f1 + @"\xmltv";
            System.IO.Directory.CreateDirectory(f2);
            string f3 = f1 + @"\" + System.IO.Path.GetFileName(m_xmlTVAddress);
            m_webClient.DownloadFile(m_xmlTVAddress,f3);
            ProcessArchive(f3, f2);
            System.IO.Directory.Delete(f1, true);
          }
          else
          {
            // A non-archive address is fetched into memory and its first four bytes are checked,
            // so a zip served without a .zip name still gets unpacked.
            byte[] data = m_webClient.DownloadData(m_xmlTVAddress);
            if (data.Length >= 4 && data[0] == 0x50 && data[1] == 0x4B && data[2] == 0x03 && data[3] == 0x04)
            {
              // zip file
              string f1 = tempFolder = System.IO.Path.GetTempPath() + System.IO.Path.GetRandomFileName();
              System.IO.Directory.CreateDirectory(f1);
              string f2 = f1 + @"\xmltv";
              System.IO.Directory.CreateDirectory(f2);
              // The bytes are written under a random name ending in .zip, because ProcessArchive
              // picks its unpacking method by extension.
              string f3 = f1 + @"\" + System.IO.Path.GetRandomFileName() + ".zip";
              // temp zip for unpacking

              System.IO.FileStream fs = null;
              System.IO.BinaryWriter w = null;
              try
              {
                fs = new System.IO.FileStream(f3, System.IO.FileMode.Create);
                w = new System.IO.BinaryWriter(fs);

                w.Write(data);
              }
              catch (Exception)
              {
              }
              finally
              {
                if (w != null) w.Close();
                if (fs != null) fs.Close();
              }

              ProcessArchive(f3, f2);
              System.IO.Directory.Delete(f1, true);
            }
            else
            {
              // The data is decoded as UTF-8.
              string s = System.Text.Encoding.UTF8.GetString(data);
              XmlTV xmltv = XmlTV.FromString(s);
              if (xmltv.IsValid)
              {
                EpgStorage._m.AddXmlTV(null, xmltv, null, 0, false, false);
              }
            }
          }
        }
        catch (Exception)
        {
        }
      }


      // Removes a temp folder whose earlier Delete was skipped by an exception; a failed delete
      // here is ignored.
      if (tempFolder != null && System.IO.Directory.Exists(tempFolder))
      {
        try
        {
          System.IO.Directory.Delete(tempFolder, true);
        }
        catch (Exception)
        {
        }
      }


    }

    /// <summary>
    /// Null for file and folder addresses; ThreadMethod uses it to choose between disk and web
    /// access.
    /// </summary>
    protected WebClient m_webClient;


  }
}
