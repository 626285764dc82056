/*
 * Finds a logo file for a channel caption by scanning one folder and mapping each lowercased image
 * base name to its file name; the map is built lazily on the first lookup after SetPath clears it.
 * IsChannelHaveLinkToLogo checks the channel's URL first, then its cached file name, then asks the
 * global manager and caches either the full path or "" for a miss.
 */
using System;
using System.Collections.Generic;
using System.IO;
using BaseTypes;
using Tools;

namespace CPC.Helpers
{
	public class ChannelLogosManager : Tools.ChannelLogosManager
	{
		/// <summary>
		/// Keys are lowercased names without extension, so "Sport.PNG" is stored under "sport"; a
		/// later file with the same base name overwrites the earlier entry.
		/// </summary>
		SortedDictionary<string, string> _Caption2Files = new SortedDictionary<string, string>();
		String _Path;
		bool _bNotInited = true;

		protected override string TryFindLogoInBaseByName(string caption)
		{
			if (_bNotInited)
				Init();

			String fname;
			// The caption is lowercased to match the stored keys.
			if (_Caption2Files.TryGetValue(caption.ToLower(), out fname))
				return fname;

			return null;
		}

		static public bool IsChannelHaveLinkToLogo(Channel ch)
		{
			//сначала ищем по Url
			if (ch.m_LogoUrl != null && ch.m_LogoUrl.Length > 0)
				return true;
			if (!string.IsNullOrEmpty(ch.m_LogoFileNameCache))
				return true;

			// An empty string marks an earlier failed search, while null means no search has been
			// done yet.
			if (ch.m_LogoFileNameCache == "")//искать и не находили мы уже
				return false;

			string ProgramUserLogosPath = UIOptions.UserLogosPath;
			if (!string.IsNullOrEmpty(ProgramUserLogosPath))
			{//ищем 

				String fname = CPC.CPCMainManager.g_LogoManager.LookFileNameByCaption(ch.m_Caption);
				if (!string.IsNullOrEmpty(fname))
				{
					// The full path is built from UIOptions.UserLogosPath rather than this
					// manager's own _Path.
					ch.m_LogoFileNameCache = Path.Combine(ProgramUserLogosPath, fname);
				}
				else
					ch.m_LogoFileNameCache = "";

				return !string.IsNullOrEmpty(fname);
			}
			

			return false;
		}
		
		public void SetPath(String path)
		{
			_Caption2Files.Clear();

			_Path = path;
			_bNotInited = true;
		}
		void Init()
		{
			// The flag is cleared before scanning, so a scan that throws is not retried on every
			// lookup.
			_bNotInited = false;
			try
			{
				{
					if (!string.IsNullOrEmpty(_Path) && System.IO.Directory.Exists(_Path))
					{

						foreach (var dir in System.IO.Directory.GetFiles(_Path))
						{
							var fname1 = System.IO.Path.GetFileName(dir);
							var ext = System.IO.Path.GetExtension(fname1).ToLower();
							if (((ext == ".jpg") || (ext == ".png") || (ext == ".gif") || (ext == ".bmp")))
							{
								var key = Path.GetFileNameWithoutExtension(fname1).ToLower();
								_Caption2Files[key] =  fname1;
							}
						}
					}

				}
			}
			catch (System.Exception exc)
			{
				// The error is only logged, and the map keeps whatever entries were added before
				// the failure.
				PritaRio.UILog.Log("AndroidChannelLogosManager Error! "+exc.ToString());
			}

		}

	}
}
