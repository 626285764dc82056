/*
 * Wraps one WebClient per instance and forwards its completion and progress events to delegates
 * added through the Add methods. The constructor hooks both events once; handlers added later
 * still run, because the hooks read the delegate fields when the event fires. DownloadFileAsync
 * can set a user agent and custom headers before starting.
 */
using System;
using System.Net;

namespace NoPCL
{
	/// <summary>
	/// Downloads a url to a file, synchronously or with progress and completion callbacks.
	/// </summary>
	public class MyWebClient
	{
		public delegate void AsyncCompletedEventHandler(Exception error, bool cancelled, object userState);
		public delegate void DownloadProgressChangedHandler(int progressPercentage, object userState, long TotalBytesToReceive, long ReceivedBytes);

		WebClient _Client = new WebClient();
		AsyncCompletedEventHandler _Completed;
		DownloadProgressChangedHandler _Progress;

		public MyWebClient()
		{
			_Client.DownloadFileCompleted += delegate(object sender, System.ComponentModel.AsyncCompletedEventArgs e)
			{
				if (_Completed != null)
					_Completed(e.Error, e.Cancelled, e.UserState);
			};
			_Client.DownloadProgressChanged += delegate(object sender, DownloadProgressChangedEventArgs e)
			{
				if (_Progress != null)
					_Progress(e.ProgressPercentage, e.UserState, e.TotalBytesToReceive, e.BytesReceived);
			};
		}

		public void AddDownloadFileCompletedProc(AsyncCompletedEventHandler proc) { _Completed += proc; }
		public void AddDownloadProgressChangedProc(DownloadProgressChangedHandler proc) { _Progress += proc; }

		public void DownloadFile(string url, PclFile file)
		{
			_Client.DownloadFile(url, file.GetLongFileName());
		}

		/// <summary>
		/// Headers are set on this instance's client and stay for its later downloads; an empty
		/// user agent leaves the current one untouched.
		/// </summary>
		public void DownloadFileAsync(Uri url, PclFile file, object userState, MyWebClientExtParams ext)
		{
			if (ext != null)
			{
				if (!string.IsNullOrEmpty(ext.UserAgentOrEmpty))
					_Client.Headers[HttpRequestHeader.UserAgent] = ext.UserAgentOrEmpty;
				if (ext.CustomHeadersOrEmpty != null)
					foreach (var h in ext.CustomHeadersOrEmpty)
						_Client.Headers[h.Key] = h.Value;
			}
			_Client.DownloadFileAsync(url, file.GetLongFileName(), userState);
		}

		public void CancelAsync() { _Client.CancelAsync(); }

		/// <summary>
		/// Called by WebClient_Destroy.
		/// </summary>
		internal void Dispose() { _Client.Dispose(); }
	}
}
