/*
 * Finds, checks and deletes the stored activation key file under the common application data
 * folder. A different subfolder and file name are used when the engine reports the ndi license
 * type. Failures in the existence check and the delete are swallowed and reported as false.
 */
using System.IO;
using CPC.Loc;

namespace UIC.PD.WinLicense
{
	public class ActivationBinKeyAccess
	{
		public static string GetKeyFileName()
		{
			string sFolder = System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData);

            if (Engines.ProgEngine.EngineParamsCache.AboutEngineInfo.m_LicenseType == BaseEngine.ELicenseType.ndi)
			    return sFolder + "\\ProgNDI\\ndi_regkey.dat";

            return sFolder + "\\ProgDVB\\regkey.dat";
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
				string fn = GetKeyFileName();
				if (File.Exists(fn))
				{
					CPC.UILog.Log("Reset key: " + fn);
					File.Delete(fn);
					// Returns true only when an existing file was deleted; a missing file or any
					// exception gives false.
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
