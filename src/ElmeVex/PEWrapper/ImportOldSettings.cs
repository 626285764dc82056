using IniFiles;
using Tools;

namespace ElmeVex.PEWrapper
{
    /// <summary>
    /// Imports the Providers Engine settings from the old main configuration
    /// into the ProvidersEngine ini file.
    /// </summary>
    public class ImportOldSettings
    {
        /// <summary>
        /// Copies one section from one file to another
        /// </summary>
        static void CopySection(CIniFile old, NetIniFile newCfg, string name)
        {
            var section = old.ReadSection(name);
            foreach (string key in section.Keys)
            {
                // Values are copied as strings, keeping their text exactly as stored.
                newCfg.WriteString(name, key, section[key]);
            }
        }

		/// <summary>
		/// Copy section with providers engine settings to providers  config
		/// </summary>
		public static void ImportIfNeed()
        {
            // Any failure is swallowed so startup continues without the import.
            try
            {
                // An existing ProvidersEngine.ini means the import already ran or the file was
                // made another way; it is never overwritten.
                var pePath = CMyOptions.GetApplicationDataPath() + "ProvidersEngine.ini";
                //we already carry out an initialization PE
                if (System.IO.File.Exists(pePath))
                    return;


                // Without DiseqTree.ini there are no old settings worth importing.
                var diseqtreeIni = CMyOptions.GetApplicationDataPath() + "DiseqTree.ini";
                //Did not put it DiSEqTree, or it is not necessary to import
                if (!System.IO.File.Exists(diseqtreeIni))
                    return;

                var cfgName = CMyOptions.GetConfigName();
                var cfg = new CIniFile(cfgName);
                //we have already prepared the section PE
                if (cfg.ReadBool("Main", "InProvidersConfig", false))
                    return;

                // The flag is written before copying, so a failed copy is not retried on a later
                // start.
                cfg.WriteBool("Main", "InProvidersConfig", true);
                Tools.StartupLog.stWriteLine("Import ProvidersEngine.ini");

                // Only these five sections move; other sections stay in the main configuration.
                var peIni = new NetIniFile(CMyOptions.GetApplicationDataPathFolder().OpenFileInfo("ProvidersEngine.ini"), false, null);
                CopySection(cfg, peIni, "NetProviders");
                CopySection(cfg, peIni, "AutoUpdate");
                CopySection(cfg, peIni, "EPG");
                CopySection(cfg, peIni, "VOD");
                CopySection(cfg, peIni, "InternetTV");
                peIni.Save();                
            }
            catch
            {
            }
        }        
    }
}
