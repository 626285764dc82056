using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using BaseTypes;
using CommonWin32;
using Tools;

namespace ElmeVex
{
    // работа с базовым набором каналов
    public class ChannelLogosManagerBC : ChannelLogosManager
    {
        public ChannelLogosManagerBC()
            : base()
        {
        }

        /// <summary>
        /// идеология работы с логотипами каналов немного изменена
        /// 1. используются закэшированные имена, если есть - результат сразу
        /// 2. иначе просоединения к ip - идет download и результат позже - после кэширования
        /// 3. иначе ищется совпадение по имени в общем каталоге
        /// </summary>

        public System.Drawing.Image GetImageByStrictName2(string name)
        {
            try
            {
                //это загрузка локальной базы логотипов
                if (name.IndexOf("://") > 0)
                {
                    var f=global::ExchangeHub.LogosDownloader.GetLocalFileNameForHttp( global::ExchangeHub.LogosDownloader.EType.ICONS_CH_DIR, name);
                    if(f!=null && f.IsExists())
                        return Image.FromFile(f.GetLongFileName());
                }
                return ChLogosBase._m.GetLogoFromStrictName(name);
            }
            catch
            {
                // Any failure, including a null name, gives null rather than an exception.
                return null;
            }
        }

        protected override string TryFindLogoInBaseByName(string caption)
        {
            return ChLogosBase._m.GetLogoName(caption, false);
        }

        // определяет имя файла для канала и грузит с диска
        // если ничего не получилось, возвращает null
        public System.Drawing.Image GetImage(BaseTypes.Channel ch)
        {
            System.Drawing.Image ret = null;
            string str = "";
            try
            {
                //основая информация
                var file_name = TryGetLocalFileName(ch, "*");
                str = file_name == null ? "" : file_name.GetLongFileName();

                if (!string.IsNullOrEmpty(str))
                {
                    // A result starting with '*' is a catalogue name, not a file path; the first
                    // two characters are dropped and the rest is looked up in the shared
                    // catalogue.
                    if (str[0] == '*')
                    {
                        str = str.Remove(0, 2);
                        ret = ChLogosBase._m.GetLogoFromStrictName(str);
                    }
                    else
                    {
                        try
                        {
                            ret = Image.FromFile(str);
                        }
                        catch
                        {
                            // The file could not be read as an image, so the cached file name is
                            // cleared and resolved again; the result of that lookup is not used
                            // here, so this call still returns null.
                            ch.m_LogoFileNameCache = null;//!!!приходим в preview
                            TryGetLocalFileName(ch, "*");
                        }
                   }
                }
            }
            catch
            {
            }
            // Logging is kept apart from the lookup so a logging failure never loses the image
            // already found.
            try
            {
                if (global::ExchangeHub.TaskManager._m.m_Log != null && global::ExchangeHub.TaskManager._m.m_Log.IsLogEnabled)
                {
                    global::ExchangeHub.TaskManager._m.m_Log.WriteLine(string.Format("ChLogo {0}({1}) -{2}", ch.m_Caption, str == null ? "" : str, ret == null ? "null" : "OK"));
                }
            }
            catch { }

            return ret;
        }


        public override void GetImageList2(BaseTypes.Channel ch, System.Collections.Generic.List<string> list, out string current)
        {
            // Catalogue names are added to the list before the base class fills in its entries and
            // the current choice.
            ChLogosBase._m.GetImageNames(list);
            base.GetImageList2(ch, list, out current);
        }
        /// <summary>
        /// Single shared instance, created when the class is first used.
        /// </summary>
        public static ChannelLogosManagerBC _m = new ChannelLogosManagerBC();
    }
}
