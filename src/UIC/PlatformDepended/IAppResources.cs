/*
 * Abstract resource access: a platform supplies CreateStreamFromTextResources, and the shared code
 * builds text reading, localized lookups and app info on top of it.
 */
using System;
using System.IO;
using System.Reflection;
using CPC.Helpers;
using UIC.Helpers;

namespace UIC.PlatformDepended
{
    public abstract class IAppResources
    {
        public const string ZipDefConfigs = "DefConfigs.zip";

        public abstract Stream? CreateStreamFromTextResources(string name);
        public static string TxtAudioEqPresets
        {
            get { return "ProgResources" + System.IO.Path.DirectorySeparatorChar + "presets.txt"; }
        }
        public static string TxtСredits
        {
            get { return "ProgResources" + System.IO.Path.DirectorySeparatorChar + "credits.txt"; }
        }

        /// <summary>
        /// Wip. 2.96 встраивание файлов локализаций, меняет файловую структуру
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public string? ReadLocalizationTextResource(string name)
        {
            // Localized files live in a subfolder, so the name gets the ProgResourcesLoc prefix
            // and the platform separator before the normal lookup.
            name = Tools.MyFolders.ProgResourcesLoc + System.IO.Path.DirectorySeparatorChar + name;
            return ReadTextResource(name);
        }

        /// <summary>
        /// 1.94. Чтение текстового ресурса.  img/digit4small.png, def.cfg и тд. Заменяет исходную сборку.
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public string? ReadTextResource(string name)
        {
            // Always yields a string: a null stream or any exception gives "", so callers cannot
            // tell a missing resource from an empty one.
            try
            {
                // Resources are stored with a .txt suffix, which is appended unless ".txt" occurs
                // anywhere in the name; def.cfg becomes def.cfg.txt, while presets.txt is
                // unchanged.
                if (name.IndexOf(".txt") < 0)
                    name += ".txt";

                CPC.UILog.Log("ReadTextResource:" + name);
                using (Stream? stm = CreateStreamFromTextResources(name))
                {
                    if (stm == null) return "";
                    using (StreamReader sr = new StreamReader(stm))
                    {
                        return sr.ReadToEnd();
                    }
                }
            }
            catch
            { }
            return "";
        }

        /// <summary>
        /// В xamarin 2 реализации 
        /// </summary>
        /// <returns></returns>
        public virtual AppInfo GetAppInfo()
        {
            // PackageName is the name of the assembly containing this code, Name and LongName are
            // a fixed string, and Version comes from AppVersion.Get(); overrides can change any of
            // these.
            AppInfo ai = new AppInfo();
            var an = System.Reflection.Assembly.GetExecutingAssembly().GetName();
            ai.PackageName = an.Name;

            ai.Name = "ProgTV";
            ai.LongName = ai.Name;
            ai.Version = AppVersion.Get();
            return ai;
        }
    }
}
