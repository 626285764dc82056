/*
 * Implements INoPCL on the desktop with System.Threading timers and threads, FileStream,
 * WebClient, MD5 and base64. Each NoPCL.Timer wraps a System.Threading.Timer whose callback is
 * OnTick, and the _Stopped flag set by Stop and Destroy makes later ticks skip the handler.
 * Threads are made as background threads but not started until Thread_Start. Strings are encoded
 * as UTF-8 then base64, and bad base64 decodes to an empty string.
 */
using System;
using System.IO;
using System.Text;
using System.Threading;
using NoPCL;

namespace NoPCLImp
{
	/// <summary>
	/// INoPCL for the desktop: .NET threads, timers, files and WebClient.
	/// </summary>
	public class NoPLCImpementation : INoPCL
	{
		/// <summary>
		/// Makes this the implementation behind NoPCL.API.Owner; owner is not used on the desktop.
		/// </summary>
		public static void Init(object owner)
		{
			NoPCL.API.Owner.Set(new NoPLCImpementation());
		}

		public NoPCL.Timer Timer_Create(int intervalMS, SimpleEventHandler proc, int delayAfterMS = 0)
		{
			NoPCL.Timer t = new NoPCL.Timer();
			t._Proc = proc;
			// Captured on the calling thread so OnTick can post ticks back to it; on a thread
			// without a context it is null and ticks run on the pool.
			t._Context = SynchronizationContext.Current;
			t._IntervalMS = intervalMS;
			t._DelayMS = delayAfterMS;
			// First tick after delayAfterMS when positive, else after one interval, e.g. (1000,
			// proc, 5000) fires at 5 s, 6 s, 7 s.
			t._Timer = new System.Threading.Timer(t.OnTick, null, delayAfterMS > 0 ? delayAfterMS : intervalMS, intervalMS);
			return t;
		}

		public void Timer_Destroy(NoPCL.Timer timer)
		{
			if (timer == null)
				return;
			// Flag set before Dispose so ticks or posted callbacks that check it afterwards skip
			// proc.
			timer._Stopped = true;
			timer._Timer.Dispose();
		}

		public void Timer_ChangeInterval(NoPCL.Timer timer, int intervalMS)
		{
			timer._IntervalMS = intervalMS;
			// A stopped timer only records the interval; Timer_Start applies it.
			if (!timer._Stopped)
				timer._Timer.Change(intervalMS, intervalMS);
		}

		public void Timer_Start(NoPCL.Timer timer)
		{
			timer._Stopped = false;
			timer._Timer.Change(timer._DelayMS > 0 ? timer._DelayMS : timer._IntervalMS, timer._IntervalMS);
		}

		public void Timer_Stop(NoPCL.Timer timer)
		{
			timer._Stopped = true;
			timer._Timer.Change(Timeout.Infinite, Timeout.Infinite);
		}

		public Thread Thread_Create(SimpleEventHandler proc, string name, bool lowPriority)
		{
			Thread t = new Thread(delegate() { proc(); });
			t.Name = name;
			t.IsBackground = true;
			if (lowPriority)
				t.Priority = ThreadPriority.BelowNormal;
			return t;
		}

		public void Thread_WaitForFinish(Thread thread, TimeSpan delay) { thread.Join(delay); }
		public void Thread_Start(Thread thread) { thread.Start(); }
		public bool Thread_IsAlive(Thread thread) { return thread.IsAlive; }
		public void Thread_Destroy(Thread thread) { }

		public MyWebClient WebClient_Create() { return new MyWebClient(); }
		public void WebClient_Destroy(MyWebClient client)
		{
			if (client != null)
				client.Dispose();
		}

		public MyFileStream FileStream_Create(string filename, bool openForRead) { return new MyFileStream(filename, openForRead); }

		public byte[] Crypt_ComputeMD5(string s)
		{
			using (var md5 = System.Security.Cryptography.MD5.Create())
				return md5.ComputeHash(Encoding.UTF8.GetBytes(s));
		}

		// Encoding of stored values (not a secret): UTF-8 bytes, as base64 text for strings.
		public byte[] Crypt_EncodeString2Bytes(string s) { return Encoding.UTF8.GetBytes(s ?? ""); }
		public string Crypt_EncodeString(string s) { return Convert.ToBase64String(Crypt_EncodeString2Bytes(s)); }
		public string Crypt_DecodeStringFromBytes(byte[] buffer) { return Encoding.UTF8.GetString(buffer); }
		public string Crypt_DecodeString(string s)
		{
			// Null decodes as empty, and text that is not valid base64 also gives empty; e.g.
			// "SGk=" gives "Hi".
			try { return Crypt_DecodeStringFromBytes(Convert.FromBase64String(s ?? "")); }
			catch (FormatException) { return ""; }
		}

		public PclFolder Folder_Empty() { return new PclFolderImp(""); }
		public PclFolder Folder_FromPath(string path) { return new PclFolderImp(path); }
		public PclFolder Folder_FromPath4Imp(string path) { return new PclFolderImp(path); }

		public PclFile File_GetTempFile()
		{
			// Makes the temp folder if missing so the returned path can be written at once; the
			// file itself is not created.
			Directory.CreateDirectory(PclFileImp.TempFolder);
			return new PclFileImp(Path.Combine(PclFileImp.TempFolder, Path.GetRandomFileName()));
		}

		public PclFile File_FromUri(string fname)
		{
			Uri u;
			// A file URI becomes its local path; anything else, such as a plain path, is used as
			// given.
			if (Uri.TryCreate(fname, UriKind.Absolute, out u) && u.IsFile)
				fname = u.LocalPath;
			return new PclFileImp(fname);
		}

		public System.Collections.IComparer GetCaseInsensitiveComparer() { return StringComparer.InvariantCultureIgnoreCase; }
	}
}
