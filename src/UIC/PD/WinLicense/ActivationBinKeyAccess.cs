/*
 * Finds, checks and deletes an activation key file under the common application data folder. One
 * of two subpaths is chosen from the cached engine license type. The existence check and the
 * delete both swallow exceptions and report false, and DeleteKey returns true only when the file
 * existed and was removed.
 */
using System;
using System.IO;

namespace UIC.PD.WinLicense
{
	public class ActivationBinKeyAccess
	{
		public ActivationBinKeyAccess()
		{
		}

		public static string GetKeyFileName()
		{
			string folder = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
			if (UIC.Engines.ProgEngine.EngineParamsCache.AboutEngineInfo.m_LicenseType == BaseEngine.ELicenseType.NDI)
				return folder + "\\ProgNDI\\ndi_regkey.dat";
			else
				return folder + "\\MeldaTra\\regkey.dat";
		}

		public static bool IsKeyExists()
		{
			try
			{
				return File.Exists(GetKeyFileName());
			}
			catch
			{
				return false;
			}
		}

		public static bool DeleteKey()
		{
			try
			{
				string fname = GetKeyFileName();
				if (File.Exists(fname))
				{
					CPC.UILog.Log("Reset key: " + fname);
					File.Delete(fname);
					return true;
				}
			}
			catch
			{
			}
			return false;
		}
	}
}
