/*
 * Fetches YouTube feed results on a background thread, one page at a time, and passes each page's
 * items to subscribers through the synchronisation controller. A query method builds a feed URL
 * containing a {0} placeholder and starts a new thread, stopping any earlier one first. The thread
 * downloads each page into a temp XML file and parses it into items. It then downloads the
 * thumbnails it found and finally signals finish. A terminate event lets Stop end the thread. An
 * auto-reset event keeps Stop from setting termination while an event is being dispatched.
 */
using System;
using System.Threading;
using System.Net;
using System.Collections.Generic;

using BaseTypes;
using NoPCLImp;

namespace ElmeVex.YouTube
{

	public class Manager
	{
		/// <summary>
		/// With 25 items per request and a 200-item cap, start-index runs 1, 26, 51 … 176, so at
		/// most eight pages are requested.
		/// </summary>
		static int ITEMS_PER_REQUEST = 25;
		static int TOTAL_MAX_ITEMS = 200;

		public delegate void ReceiveListEventHandler(object sender, bool is_first_part, List<Item> list);

		public static Manager _m = new Manager();

		public Logos m_Logos = new Logos();
		public ISyncController m_SyncControl;		

		List<Item> m_Result = new List<Item>();
		/// <summary>
		/// Starts signalled so that the first WaitOne succeeds. Every holder sets it again when
		/// done, making it act as a lock around event dispatch and Stop.
		/// </summary>
		AutoResetEvent m_LockEventInvoked = new AutoResetEvent(true);
		ManualResetEvent m_evTerminate = new ManualResetEvent(false);
		ManualResetEvent m_evDownloaded = new ManualResetEvent(false);
		
		string m_RootPath = "";
		string m_Url = "";
		/// <summary>
		/// Thumbnail hrefs gathered by ParseXml, downloaded after all pages.
		/// </summary>
		List<string> m_ImgDownloadingList = new List<string>();

		#region member functions

		public event ReceiveListEventHandler OnReceiveList;
		public event EventHandler OnError;
		public event EventHandler OnFinish;

		/// <summary>
		/// Must be called before a query: it stores the controller that dispatches events and sets
		/// up the logo folder.
		/// </summary>
		public void SetStartParameters(ISyncController c, string RootPath)
		{
			m_RootPath = RootPath;			
			m_SyncControl = c;
			m_Logos.Init(ChList.ChannelList.GetChannelsPath() + "YouTubeLogos");
		}

		public bool Search(string text)
		{
			// Braces in the text are doubled so that the later string.Format treats them as
			// literal characters and fills only {0}.
			return DoLink("videos?{0}&q=" + text.Replace("{", "{{").Replace("}", "}}"));
		}

		public bool GetMostRecent()
		{
			return DoLink("standardfeeds/most_recent?{0}");
		}

		public bool GetMostViewed()
		{
			return DoLink("standardfeeds/most_viewed?{0}");
		}

		public bool GetTopRated()
		{
			return DoLink("standardfeeds/top_rated?{0}");
		}

		public bool GetTopFavorites()
		{
			return DoLink("standardfeeds/top_favorites?{0}");
		}

		public bool GetMostLinked()
		{
			return DoLink("standardfeeds/most_linked?{0}");
		}

		public void Stop()
		{
			if (m_hThread == null)
				return;
			if (!m_hThread.IsAlive)
				return;

			try
			{
				// Waiting for the lock means termination is never set in the middle of an event
				// dispatch.
				m_LockEventInvoked.WaitOne();

				m_evTerminate.Set();
				m_LockEventInvoked.Set();
				
				if (m_hThread.IsAlive)
					m_hThread.Join( TimeSpan.FromSeconds(10));
		  }
		  catch
		  {
			}
		}

		private bool DoLink(string url)
		{
			if (IsAlive())
				Stop();

		  	m_Url = "http://gdata.youtube.com/feeds/"+url;
			// Clears any earlier termination so that the new thread does not stop at once.
			m_evTerminate.Reset();
			m_hThread = new Thread(UpdaterThread);
			m_hThread.Priority = ThreadPriority.Normal;
			m_hThread.Name = "YouTube";
			m_hThread.Start();

			return true;
		}


		/// <summary>
		/// Downloads the feed pages and the thumbnails
		/// </summary>
		private void UpdaterThread()
		{
			string RESULTFILE;

			m_Result.Clear();

			RESULTFILE = System.IO.Path.GetTempPath();
			string s = m_RootPath.Replace('\\', '_').Replace(':', '_');
			// For example, RootPath "C:\Data" gives the temp file "C__Data_UT.xml".
			RESULTFILE += s + "_UT.xml";

			try
			{
				if (System.IO.File.Exists(RESULTFILE))
					System.IO.File.Delete(RESULTFILE);
			}
			catch
			{
			}

			bool is_first_part = true;
			for(int n = 1; n <= TOTAL_MAX_ITEMS; n+=ITEMS_PER_REQUEST)
			{ 
				// {0} in m_Url becomes, for example, "max-results=25&start-index=26".
				string page_url = string.Format(m_Url, string.Format("max-results={0}&start-index={1}", ITEMS_PER_REQUEST, n));

				if ( IsTerminated() )
					break;
			
				if (!DownloadFile(page_url, RESULTFILE))
				{
					InvokeOnError();
					// A failed page raises an error and moves on to the next page instead of
					// ending the loop.
					continue;
				}

				try
				{
					if ( IsTerminated() )
						break;

					ParseXml(RESULTFILE);

					if ( IsTerminated() )
						break;

					if (m_Result.Count > 0)
					{
						InvokeOnReceiveList(is_first_part, m_Result);
						// A fresh list is needed because the old one is handed to an asynchronous
						// handler, and reusing it would change the data that handler receives.
						m_Result = new List<Item>();
						is_first_part = false;
					}
					else
					{
						// An empty page is taken as the end of the results.
						break;
					}
				}
				catch
				{
				}

			}

			//download images
			foreach(string href in m_ImgDownloadingList)
			{
				if ( IsTerminated() )
					break;
				string id = Logos.GetImgIDfromHref(href);
				if ( m_Logos.IsImagePresent(id) )
					continue;

				try
				{
					string image_name = m_Logos.GetImageName(id);
					// The file is downloaded under a ".tmp" name and moved into place, so the
					// final image name only ever refers to a whole file.
					DownloadFile(href, image_name + ".tmp");
					if (System.IO.File.Exists(image_name))
						System.IO.File.Delete(image_name);
					System.IO.File.Move(image_name + ".tmp", image_name);
				}
				catch
				{
				}
			} //foreach

			//delete files
			try
			{
				if (System.IO.File.Exists(RESULTFILE))
					System.IO.File.Delete(RESULTFILE);
			}
			catch
			{
			}

			m_Result.Clear();
		  InvokeOnFinish();
		}


		/// <summary>
		/// Parses RESULTFILE into m_Result list
		/// </summary>
		private void ParseXml(string fname)
		{
			// Entries are read as Atom. Description, thumbnail and link are found by searching the
			// entry's XML text rather than through XPath.
			System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
			doc.XmlResolver = null;
			doc.Load(fname);

			System.Xml.XmlNamespaceManager nsmgr = new System.Xml.XmlNamespaceManager(doc.NameTable);
			nsmgr.AddNamespace("atom", "http://www.w3.org/2005/Atom");

			foreach(System.Xml.XmlNode node in doc.SelectNodes("/atom:feed/atom:entry", nsmgr))
			 {
				Item item = new Item();
				item.m_Name = node.SelectSingleNode("atom:title", nsmgr).InnerText;

				string s = node.OuterXml;

				//description
				int index1 = s.IndexOf("<media:description");
				if (index1 > 0)
				{
					// Moves to the end of the opening tag, so the description is the raw text
					// between that '>' and the closing tag.
					index1 = s.IndexOf('>', index1+5);
					if (index1 > 0)
					{
						int index2 = s.IndexOf("</media:description>", index1);
						if (index2 > 0)
						{
							item.m_Description = s.Substring(index1+1, index2-index1-1);
						}
					}
				}

				//thumbnail
				index1 = s.IndexOf("<media:thumbnail");
				if (index1 > 0)
				{
					// Takes the first quoted attribute value after "<media:thumbnail", so for
					// url="X" the href is X.
					index1 = s.IndexOf('\"', index1+5);
					if (index1 > 0)
					{
						int index2 = s.IndexOf('\"', index1 + 1);
						if (index2 > 0)
						{
							string name = s.Substring(index1+1, index2-index1-1);
							m_ImgDownloadingList.Add( name );
							item.m_ImgID = Logos.GetImgIDfromHref(name);
						}
					}
				}

				//url
				s = node.SelectSingleNode("atom:link", nsmgr).OuterXml;
				index1 = s.IndexOf("href=\"");
				if (index1 > 0)
				{
					int index2 = s.IndexOf('\"', index1 + 7);
					if (index2 > 0)
					{
						// Adding 6 skips the characters of href=" itself. An entry is added to
						// m_Result only when this href is found.
						item.m_Url = s.Substring(index1 + 6, index2-index1 - 6);
						m_Result.Add(item);
					}
				}
			}
		}

		private void downloadFileDone(object sender, System.EventArgs e)
		{
			m_evDownloaded.Set();
		} 

		private bool DownloadFile(string url, string dest_file)
		{
			bool ret = false;

			// The event is reset before each download so that a signal left over from an earlier
			// download cannot end this wait.
			m_evDownloaded.Reset();
			url.Replace('\\', '/');
			
			try
			{
				System.IO.File.Delete(dest_file);
			}
			catch
			{
			}

			try
			{
				WebClient web_cl = new WebClient();
				web_cl.Proxy = ProxySettings.Get();
				web_cl.DownloadFileCompleted += new System.ComponentModel.AsyncCompletedEventHandler(downloadFileDone); 
				web_cl.DownloadFileAsync(new Uri(url), dest_file);
				WaitHandle[] evs = {m_evTerminate, m_evDownloaded};
				// WaitAny returns 1 only when the completion event fires. It returns 0 on
				// termination, and it times out after 30 seconds. Both of those give false.
				ret = (WaitHandle.WaitAny(evs, TimeSpan.FromSeconds(30), true) == 1);
			}
			catch
			{
				ret = false;
			}


			return ret;
		}

		
#endregion //member functions

#region event processing

		void InvokeOnReceiveList(bool is_first_part, List<Item> list)
		{
			m_LockEventInvoked.WaitOne();

			//при этом не делаем синхронный вызов. Иначе может произойти дедлок, т.к.
			//он может прийти в тот момент, когда дисплэй виджет пытается получить монитор
			//CDisplayData, а тут же бреем такой вызов. Дедлок!!! :-(
			//При этом ассинхронный вызов м.обыть задержан до тех пор, пока не освобожится 
			//виджет отображающей сетку телевизионных программ, ситуации дедлока не возникает 
			if (!IsTerminated())
			{
				// Dispatch uses BeginInvoke, so this thread does not wait for the handler.
				if (OnReceiveList != null & m_SyncControl!= null)
					m_SyncControl.SyncController_BeginInvoke(OnReceiveList, new object[]{this, is_first_part, list});
			}

			m_LockEventInvoked.Set();
		}

		void InvokeOnError()
		{
			m_LockEventInvoked.WaitOne();

			if (!IsTerminated())
			{
				if (OnError != null)
					m_SyncControl.SyncController_BeginInvoke(OnError, new object[]{this, EventArgs.Empty});
			}

			m_LockEventInvoked.Set();
		}

		void InvokeOnFinish()
		{
			m_LockEventInvoked.WaitOne();

			if ( !IsTerminated() )
			{
				if (OnFinish != null && m_SyncControl!= null)
					m_SyncControl.SyncController_BeginInvoke(OnFinish, new object[]{this, EventArgs.Empty});
			}

			m_LockEventInvoked.Set();
		}

		bool IsTerminated()
		{
			// A zero timeout turns the wait into a poll that never blocks.
			return m_evTerminate.WaitOne(TimeSpan.FromMilliseconds(0), false);
		}

#endregion //event processing

#region threading

		Thread m_hThread = null;

		public bool IsAlive()
		{
			// The thread counts as alive only while it exists and is still running; DoLink uses
			// this to stop a running query first.
			return (m_hThread != null && m_hThread.IsAlive);
		}

#endregion //threading

	}

}
