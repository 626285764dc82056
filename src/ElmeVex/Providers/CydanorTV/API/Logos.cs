/*
 * Adjusts a channel's logo URL. If the channel's lowercased name is in a fixed list, the matching
 * list entry is returned in place of the URL. Otherwise a URL that starts with a slash is made
 * absolute by putting the API's root address in front of it.
 */
using System;

namespace ElmeVex.Providers.CydanorTV.API
{
    internal class Logos
    {
        /// <summary>
        /// Lowercase channel names compared with chName.ToLower(). The match is exact, so spacing
        /// and punctuation must agree.
        /// </summary>
        private static string[] g_FixedNames = new string[] {
            "1+1", "1+1 international", "2 спорт 2", "2+2", "24 док", "2x2",
            "365 дней тв", "5 канал", "5 канал петербург", "armenia 1",
            "atv international", "axn sci-fi", "az tv", "cbs reality", "cnl",
            "disney channel", "enter-фильм", "euronews", "europa plus tv",
            "gulli", "ictv", "inter+", "jim jam", "kazakh tv", "livetime radio",
            "lnt latvia", "love radio", "ltv7", "moldova 1", "mtv hd",
            "music box ru", "music box tv", "nickelodeon", "nvc радио", "ort international",
            "ru tv", "rus xm radio", "rusong", "russia today", "shant tv",
            "sony entertainment", "stv", "tiji", "tv xxi", "tv1 lithuania", "tv1000",
            "tv1000 русское кино", "tv3 latvia", "tv3 lithuania", "tv6 lithuania", "ultra", "uzbekistan",
            "world fashion", "xxx 3d", "xxx1", "xxx2", "xxx3", "авто плюс",
            "беларусь тв", "блокбастер", "боец", "брат тв", "время", "грозный тв",
            "дети fm", "детский", "дождь", "дом кино", "домашний", "еда тв",
            "жизнь hd", "звезда", "зоопарк", "израиль+", "иллюзион +", "индия тв",
            "канал «ю»", "карусель", "кино", "кино-non stop", "кинозал 1", "кинозал 2",
            "кинозал 3", "кинозал 3d", "кинозал 4", "кинозал 5", "кинозал 6", "кинозал fullhd",
            "кинозал hd 1", "кинозал hd 2", "кинозал hd 3", "кинозал hd 4", "комеди тв",
            "кто есть кто", "кухня тв", "ля минор", "метро fm", "многосерийное тв", "музыка авторадио",
            "музыка первого", "мультимания", "наше радио", "новый канал", "новый футбол", "новый футбол hd",
            "ностальгия", "нст", "нтв", "охотник и рыболов", "первый", "первый hd", "первый музыкальный",
            "перец", "перший", "путешествия", "пятница!", "радио германия", "радио давидсон", "радио дача",
            "рбк тв", "релакс фм", "рентв", "россия 1", "россия 2", "россия 24", "россия hd", "россия к",
            "ртр-планета", "русская ночь", "русский иллюзион", "совершенно секретно", "союзное кино",
            "спас", "спорт", "спорт 3", "спорт hd", "спортивное тв", "стб", "стс international",
            "супер спорт", "супер спорт-hd", "тбн россия", "тв3", "твц", "телеканал кхл", "телекафе", "теннис",
            "тнт", "топ-кино", "трк украина", "тсв", "фильмы hd", "фильмы hd 2", "футбол-hd", "футбол 1",
            "футбол 2", "шансон", "шансон тв", "эхо москвы", "юмор фм", "юмортв"};

        internal static string UpdateLogoUrl(string chName, string url)
        {
            // A null or empty url comes back unchanged before any name lookup, even for a listed
            // channel.
            if(string.IsNullOrEmpty(url))
                return url;

            // ToLower follows the current culture, so Cyrillic names are lowercased as well, e.g.
            // "НТВ" becomes "нтв" and matches.
            int index = Array.IndexOf(g_FixedNames, chName.ToLower());
            if(index >= 0)
            {
                // The returned entry equals the lowercased channel name, not a URL.
                return g_FixedNames[index];
            }

            // A leading slash marks a path from the server root, e.g. "/logo/1.png" becomes
            // BASE_URL_ROOT followed by that path. Any other form, such as a full http address, is
            // left as it is.
            if(url[0] == '/')
            {
                url = ApiManager.BASE_URL_ROOT + url;
            }
     
            return url;
        }
    }
}
