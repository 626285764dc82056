/*
 * Builds lookup maps between three-letter language codes, two-letter codes and display names from
 * one flat table, and uses them to convert codes and fill a combo box. Each public method calls
 * Init on first use, which walks the table three entries at a time and fills all four Hashtables
 * in one pass. FullComboBox shows the distinct names and selects the one for a given three-letter
 * code. GetId3ByCaption then maps the chosen name back to a code. The shared instance _m lets
 * callers use one set of maps.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;

namespace ElmeVex.bc
{
    /// <summary>
    /// Lookups miss in the usual Hashtable way: an unknown key gives null, not an exception, so
    /// Convert3to2, Convert2to3 and GetId3ByCaption return null for codes or names not in the
    /// table.
    /// </summary>
    public class MyLanguageList
	{
        /// <summary>
        /// Three-letter code to display name, one entry per distinct three-letter code in the
        /// table.
        /// </summary>
        Hashtable m_3ToName = new Hashtable();
        /// <summary>
        /// Three-letter code to two-letter code; the value is "" for rows that have no two-letter
        /// code, e.g. "ace" maps to "".
        /// </summary>
        Hashtable m_3To2 = new Hashtable();
        /// <summary>
        /// Two-letter code to the three-letter code of the first row that carries it, so "cs" maps
        /// to "ces", not "czh" or "cze".
        /// </summary>
        Hashtable m_2To3 = new Hashtable();
        /// <summary>
        /// Display name to one chosen three-letter code; its keys are the distinct names that
        /// FullComboBox shows.
        /// </summary>
        Hashtable m_NameTo3 = new Hashtable();
        /// <summary>
        /// Only set once Init has filled every map; all public entry points except ID2Caption test
        /// this flag.
        /// </summary>
        bool m_bInited = false;

        /// <summary>
        /// Reads m_IsoTable as consecutive triples of code, two-letter code and name, so the table
        /// length must stay a multiple of three or the last read runs past the end.
        /// </summary>
        private void Init() {
            for (int i = 0; i < m_IsoTable.Length; i += 3) {
                string id3 = m_IsoTable[i];
                string id2 = m_IsoTable[i + 1];
                string name = m_IsoTable[i + 2];
                // A repeated three-letter code is skipped in all four maps, so only its first row
                // counts.
                if (!m_3ToName.ContainsKey(id3)) {
                    m_3ToName.Add(id3, name);
                    m_3To2.Add(id3, id2);

                    // Keeps the first row for each two-letter code; for example "be" stays on
                    // "bel" even though "bre" comes later with the same code.
                    if (!m_2To3.ContainsKey(id2)) {
                        m_2To3.Add(id2, id3);
                    }
                    // The first row also wins for each name, unless it has no two-letter code and
                    // a later row does, so the name "English" maps back to "eng", not "ang". The
                    // list shows each name once, so picking "Czech" after selecting "czh" gives "ces".
                    if (!m_NameTo3.ContainsKey(name)) {
                        m_NameTo3.Add(name, id3);
                    } else if (id2 != "" && (string)m_3To2[(string)m_NameTo3[name]] == "") {
                        // Worked case for "Dutch": "dum" is stored first with no two-letter code,
                        // "dut" has "nl" and replaces it, and "nla" leaves it alone because "dut"
                        // already has a code.
                        m_NameTo3[name] = id3;
                    }
                }
            }
            // Set only after the loop, so the flag is never true while the maps are half filled.
            m_bInited = true;
        }

        /// <summary>
        /// Replaces the combo box contents with every distinct language name in ordinal order and
        /// tries to select the name belonging to id3.
        /// </summary>
        public void FullComboBox(ComboBox cb, string id3) {
            if(m_bInited == false) {
                Init();
            }
            // BeginUpdate and EndUpdate hold back repainting while hundreds of items are added one
            // at a time.
            cb.BeginUpdate();
            List<string> temp = new List<string>();
            // Names come from m_NameTo3, so a name shared by several codes, such as "Czech",
            // appears once.
            foreach (string str in m_NameTo3.Keys) {
                temp.Add(str);
            }
            // Ordinal order compares character codes, so every capitalised name sorts before the
            // one table name that starts with a lowercase letter.
            temp.Sort(StringComparer.Ordinal);
            // Clearing first means calling this again on the same box does not add each name
            // twice.
            cb.Items.Clear();
            foreach (string str in temp) {
                cb.Items.Add(str);
            }
            cb.EndUpdate();
            try {
                // Looks up the name for id3 and selects its position in the list. The empty catch
                // swallows any exception from the lookup or the selection, and the box keeps its
                // filled items either way.
                cb.SelectedIndex = cb.Items.IndexOf(m_3ToName[id3]);
            } catch {
            }
        }

        /// <summary>
        /// Reverses the combo box: a name picked from FullComboBox's list gives back the code
        /// chosen by Init's name rule, e.g. "English" gives "eng".
        /// </summary>
        public string GetId3ByCaption(string name) {
            if (m_bInited == false) {
                Init();
            }
            try {
                // An unknown name returns null from the Hashtable, not "", so callers may see
                // either value for a name with no match.
                return (string)m_NameTo3[name];
            } catch {
                return "";
            }
        }
        /// <summary>
        /// Returns "cs" for "czh", "" for a known code with no two-letter form such as "ace", and
        /// null for an unknown code.
        /// </summary>
        public string Convert3to2(string id) {
            if (m_bInited == false) {
                Init();
            }
            return (string)m_3To2[id];
        }
        /// <summary>
        /// Returns the first table row for the code, e.g. "fr" gives "fra" and "de" gives "deu"; an
        /// unknown code gives null.
        /// </summary>
        public string Convert2to3(string id) {
            if (m_bInited == false) {
                Init();
            }
            return (string)m_2To3[id];
        }
        /// <summary>
        /// Picks the lookup by length alone: a three-character id is returned unchanged without
        /// checking the table, so "ENG" comes back as "ENG". A two-character id goes through
        /// Convert2to3, and any other length, including empty, is treated as a display name. id
        /// must not be null, since its Length is read first.
        /// </summary>
        public string ConvertTo3(string id) {
            if (id.Length == 3) {
                return id;
            } else if (id.Length == 2) {
                return Convert2to3(id);
            } else {
                return GetId3ByCaption(id);
            }
        }
        /// <summary>
        /// Returns the display name for a three-letter code, or def_caption when the code is
        /// unknown. A two-letter code such as "en" is not translated here and also yields
        /// def_caption.
        /// </summary>
        public string ID2Caption(string id, string def_caption) {
            // Init always leaves m_2To3 non-empty because the table has rows, so this count test
            // gives the same answer as the m_bInited test used elsewhere.
            if(m_2To3.Count == 0) {
                Init();
            }
            // The table keys are all lowercase, so lowering first lets "ENG" find "English";
            // ToLower uses the current culture.
            id = id.ToLower();
            if (!m_3ToName.ContainsKey(id)) {
                return def_caption;
            } else {
                return (string)m_3ToName[id];
            }
        }

        /// <summary>
        /// Row order matters: for each two-letter code and each name, the earliest row is the one
        /// that lookups return, except that a name prefers the earliest row with a two-letter code.
        /// </summary>
        string []m_IsoTable = new string[] {
		"aar", "aa", "Afar",
		"abk", "ab", "Abkhazian",
		"ace", "", "Achinese",
		"ach", "", "Acoli",
		"ada", "", "Adangme",
		"afa", "", "Afro-Asiatic",
		"afh", "", "Afrihili",
		"afr", "af", "Afrikaans",
		"aka", "", "Akan",
		"akk", "", "Akkadian",
		"alb", "sq", "Albanian",
		"ale", "", "Aleut",
		"alg", "", "Algonquian languages",
		"amh", "am", "Amharic",
		"ang", "", "English",
		"apa", "", "Apache languages",
		"ara", "ar", "Arabic",
		"arc", "", "Aramaic",
		"arm", "hy", "Armenian",
		"arn", "", "Araucanian",
		"arp", "", "Arapaho",
		"art", "", "Artificial",
		"arw", "", "Arawak",
		"asm", "as", "Assamese",
		"ath", "", "Athapascan languages",
		"ava", "", "Avaric",
		"ave", "", "Avestan",
		"awa", "", "Awadhi",
		"aym", "ay", "Aymara",
		"aze", "az", "Azerbaijani",
		"bad", "", "Banda",
		"bai", "", "Bamileke languages",
		"bak", "ba", "Bashkir",
		"bal", "", "Baluchi",
		"bam", "", "Bambara",
		"ban", "", "Balinese",
		"baq", "eu", "Basque",
		"bas", "", "Basa",
		"bat", "", "Baltic",
		"bej", "", "Beja",
		"bel", "be", "Byelorussian",
		"bem", "", "Bemba",
		"ben", "bn", "Bengali",
		"ber", "", "Berber",
		"bho", "", "Bhojpuri",
		"bih", "bh", "Bihari",
		"bik", "", "Bikol",
		"bin", "", "Bini",
		"bis", "bi", "Bislama",
		"bla", "", "Siksika",
		"bnt", "", "Bantu",
		"bod", "bo", "Tibetan",
		"bra", "", "Braj",
		"bre", "be", "Breton",
		"bua", "", "Buriat",
		"bug", "", "Buginese",
		"bul", "bg", "Bulgarian",
		"bur", "my", "Burmese",
		"cad", "", "Caddo",
		"cai", "", "Central American Indian",
		"car", "", "Carib",
		"cat", "ca", "Catalan",
		"cau", "", "Caucasian (Other)",
		"ceb", "", "Cebuano",
		"cel", "", "Celtic (Other)",
		"ces", "cs", "Czech",
		"czh", "cs", "Czech",
		"cha", "", "Chamorro",
		"chb", "", "Chibcha",
		"che", "", "Chechen",
		"chg", "", "Chagatai",
		"chi", "zh", "Chinese",
		"chm", "", "Mari",
		"chn", "", "Chinook jargon",
		"cho", "", "Choctaw",
		"chr", "", "Cherokee",
		"chu", "", "Church Slavic",
		"chv", "", "Chuvash",
		"chy", "", "Cheyenne",
		"cop", "", "Coptic",
		"cor", "", "Cornish",
		"cos", "co", "Corsican",
		"cpe", "", "Creoles and Pidgins",
		"cpf", "", "Creoles and Pidgins",
		"cpp", "", "Creoles and Pidgins",
		"cre", "", "Cree",
		"crp", "", "Creoles and Pidgins",
		"cus", "", "Cushitic",
		"cym", "cy", "Welsh",
		"cze", "cs", "Czech",
		"dak", "", "Dakota",
		"dan", "da", "Danish",
		"del", "", "Delaware",
		"deu", "de", "German",
		"din", "", "Dinka",
		"div", "", "Divehi",
		"doi", "", "Dogri",
		"dos", "", "Dogose",
		"dra", "", "Dravidian",
		"dua", "", "Duala",
		"dum", "", "Dutch",
		"dut", "nl", "Dutch",
		"dyu", "", "Dyula",
		"dzo", "dz", "Dzongkha",
		"efi", "", "Efik",
		"egy", "", "Egyptian",
		"eka", "", "Ekajuk",
		"ell", "el", "Greek",
		"elx", "", "Elamite",
		"eng", "en", "English",
		"enm", "", "English",
		"epo", "eo", "Esperanto",
		"esk", "", "Eskimo",
		"esl", "es", "Spanish",
		"est", "et", "Estonian",
		"eus", "eu", "Basque",
		"ewe", "", "Ewe",
		"ewo", "", "Ewondo",
		"fan", "", "Fang",
		"fao", "fo", "Faroese",
		"fas", "fa", "Persian",
		"fat", "", "Fanti",
		"fij", "fj", "Fijian",
		"fin", "fi", "Finnish",
		"fiu", "", "Finno-Ugrian",
		"fon", "", "Fon",
		"fra", "fr", "French",
		"fre", "fr", "French",
		"frm", "", "French",
		"fro", "", "French",
		"fry", "fy", "Frisian",
		"ful", "", "Fulah",
		"gaa", "", "Ga",
		"gae", "", "gdh  Gaelic (Scots)",
		"gai", "ga", "Irish",
		"gay", "", "Gayo",
		"gdh", "", "Gaelic (Scots)",
		"gem", "", "Germanic",
		"geo", "ka", "Georgian",
		"ger", "de", "German",
		"gez", "", "Geez",
		"gil", "", "Gilbertese",
		"glg", "gl", "Gallegan",
		"gmh", "", "German",
		"goh", "", "German",
		"gon", "", "Gondi",
		"got", "", "Gothic",
		"grb", "", "Grebo",
		"grc", "", "Greek",
		"gre", "el", "Greek",
		"grn", "gn", "Guarani",
		"guj", "gu", "Gujarati",
		"hai", "", "Haida",
		"hau", "ha", "Hausa",
		"haw", "", "Hawaiian",
		"heb", "he", "Hebrew",
		"her", "", "Herero",
		"hil", "", "Hiligaynon",
		"him", "", "Himachali",
		"hin", "hi", "Hindi",
		"hmo", "", "Hiri Motu",
        "hr_", "hr", "Croatian",
		"hrv", "hr", "Croatian",
		"hun", "hu", "Hungarian",
		"hup", "", "Hupa",
		"hye", "hy", "Armenian",
		"iba", "", "Iban",
		"ibo", "", "Igbo",
		"ice", "is", "Icelandic",
		"ijo", "", "Ijo",
		"iku", "iu", "Inuktitut",
		"ilo", "", "Iloko",
		"ina", "ia", "Interlingua",
		"inc", "", "Indic",
		"ind", "id", "Indonesian",
		"ine", "", "Interlingue",
		"ipk", "ik", "Inupiak",
		"ira", "", "Iranian",
		"iri", "ga", "Irish",
		"iro", "", "Iroquoian languages",
		"isl", "is", "Icelandic",
		"ita", "it", "Italian",
		"jav", "jw", "Javanese",
		"jaw", "jv", "Javanese",
		"jpn", "ja", "Japanese",
		"jpr", "", "Judeo-Persian",
		"jrb", "", "Judeo-Arabic",
		"kaa", "", "Kara-Kalpak",
		"kab", "", "Kabyle",
		"kac", "", "Kachin",
		"kal", "kl", "Greenlandic",
		"kam", "", "Kamba",
		"kan", "kn", "Kannada",
		"kar", "", "Karen",
		"kas", "ks", "Kashmiri",
		"kat", "ka", "Georgian",
		"kau", "", "Kanuri",
		"kaw", "", "Kawi",
		"kaz", "kk", "Kazakh",
		"kha", "", "Khasi",
		"khi", "", "Khoisan",
		"khm", "km", "Khmer",
		"kho", "", "Khotanese",
		"kik", "", "Kikuyu",
		"kin", "rw", "Kinyarwanda",
		"kir", "ky", "Kirghiz",
		"kok", "", "Konkani",
		"kom", "", "Komi",
		"kon", "", "Kongo",
		"kor", "ko", "Korean",
		"kpe", "", "Kpelle",
		"kro", "", "Kru",
		"kru", "", "Kurukh",
		"kua", "", "Kuanyama",
		"kum", "", "Kumyk",
		"kur", "ku", "Kurdish",
		"kus", "", "Kusaie",
		"kut", "", "Kutenai",
		"lad", "", "Ladino",
		"lah", "", "Lahnda",
		"lam", "", "Lamba",
		"lao", "lo", "Lao",
		"lat", "la", "Latin",
		"lav", "lv", "Latvian",
		"lez", "", "Lezghian",
		"lin", "ln", "Lingala",
		"lit", "lt", "Lithuanian",
		"lol", "", "Mongo",
		"loz", "", "Lozi",
		"ltz", "", "Letzeburgesch",
		"lub", "", "Luba-Katanga",
		"lug", "", "Ganda",
		"lui", "", "Luiseno",
		"lun", "", "Lunda",
		"luo", "", "Luo",
		"mac", "mk", "Macedonian",
		"mad", "", "Madurese",
		"mag", "", "Magahi",
		"mah", "", "Marshall",
		"mai", "", "Maithili",
		"mak", "mk", "Macedonian",
		"mal", "", "Malayalam",
		"man", "", "Mandingo",
		"mao", "mi", "Maori",
		"map", "", "Austronesian",
		"mar", "mr", "Marathi",
		"mas", "", "Masai",
		"max", "", "Manx",
		"may", "ms", "Malay",
		"men", "", "Mende",
		"mga", "", "Irish",
		"mic", "", "Micmac",
		"min", "", "Minangkabau",
		"mis", "", "Miscellaneous",
		"mkh", "", "Mon-Kmer",
		"mlg", "mg", "Malagasy",
		"mlt", "ml", "Maltese",
		"mni", "", "Manipuri",
		"mno", "", "Manobo languages",
		"moh", "", "Mohawk",
		"mol", "mo", "Moldavian",
		"mon", "mn", "Mongolian",
		"mos", "", "Mossi",
		"mri", "mi", "Maori",
		"msa", "ms", "Malay",
		"mul", "", "Multiple languages",
		"mun", "", "Munda languages",
		"mus", "", "Creek",
		"mwr", "", "Marwari",
		"mya", "my", "Burmese",
		"myn", "", "Mayan languages",
		"nah", "", "Aztec",
		"nai", "", "North American Indian",
		"nau", "na", "Nauru",
		"nav", "", "Navajo",
		"nbl", "", "Ndebele, South",
		"nde", "", "Ndebele, North",
		"ndo", "", "Ndongo",
		"nep", "ne", "Nepali",
		"new", "", "Newari",
		"nic", "", "Niger-Kordofanian",
		"niu", "", "Niuean",
		"nla", "nl", "Dutch",
		"nno", "", "Norwegian",
		"non", "", "Norse, Old",
		"nor", "no", "Norwegian",
		"nso", "", "Sotho, Northern",
		"nub", "", "Nubian languages",
		"nya", "", "Nyanja",
		"nym", "", "Nyamwezi",
		"nyn", "", "Nyankole",
		"nyo", "", "Nyoro",
		"nzi", "", "Nzima",
		"oci", "oc", "Langue d'Oc",
		"oji", "", "Ojibwa",
		"ori", "or", "Oriya",
		"orm", "om", "Oromo",
		"osa", "", "Osage",
		"oss", "", "Ossetic",
		"ota", "", "Turkish",
		"oto", "", "Otomian languages",
		"paa", "", "Papuan-Australian",
		"pag", "", "Pangasinan",
		"pal", "", "Pahlavi",
		"pam", "", "Pampanga",
		"pan", "pa", "Panjabi",
		"pap", "", "Papiamento",
		"pau", "", "Palauan",
		"peo", "", "Persian",
		"per", "fa", "Persian",
		"phn", "", "Phoenician",
		"pli", "", "Pali",
		"pol", "pl", "Polish",
		"pon", "", "Ponape",
		"por", "pt", "Portuguese",
		"pra", "", "Prakrit languages",
		"pro", "", "Provencal",
		"pus", "ps", "Pushto",
		"que", "qu", "Quechua",
		"raj", "", "Rajasthani",
		"rar", "", "Rarotongan",
		"roa", "", "Romance",
		"roh", "rm", "Rhaeto-Romance",
		"rom", "", "Romany",
		"ron", "ro", "Romanian",
		"rum", "ro", "Romanian",
		"run", "rn", "Rundi",
		"rus", "ru", "Russian",
		"sad", "", "Sandawe",
		"sag", "sg", "Sango",
		"sah", "", "Yakut",
		"sai", "", "South American Indian",
		"sal", "", "Salishan languages",
		"sam", "", "Samaritan Aramaic",
		"san", "sa", "Sanskrit",
		"sco", "", "Scots",
		"scr", "sh", "Serbo-Croatian",
		"sel", "", "Selkup",
		"sem", "", "Semitic",
		"sga", "", "Irish",
		"shn", "", "Shan",
		"sid", "", "Sidamo",
		"sin", "si", "Singhalese",
		"sio", "", "Siouan languages",
		"sit", "-", "Sino-Tibetan",
		"sla", "", "Slavic",
		"slk", "sk", "Slovak",
		"slo", "sk", "Slovak",
		"slv", "sl", "Slovenian",
		"smi", "", "Sami languages",
		"smo", "sm", "Samoan",
		"sna", "sn", "Shona",
		"snd", "sd", "Sindhi",
		"sog", "", "Sogdian",
		"som", "so", "Somali",
		"son", "", "Songhai",
		"sot", "st", "Sotho, Southern",
		"spa", "es", "Spanish",
		"sqi", "sq", "Albanian",
		"sr_", "sr", "Serbian",
		"srp", "sr", "Serbian",
		"sep", "sr", "Serbian",
		"scc", "sr", "Serbian",
		"srd", "", "Sardinian",
		"srr", "", "Serer",
		"ssa", "", "Nilo-Saharan",
		"ssw", "ss", "Siswant",
		"suk", "", "Sukuma",
		"sun", "su", "Sudanese",
		"sus", "", "Susu",
		"sux", "", "Sumerian",
		"sve", "sv", "Swedish",
		"swa", "sw", "Swahili",
		"swe", "sv", "Swedish",
		"syr", "", "Syriac",
		"tah", "", "Tahitian",
		"tam", "ta", "Tamil",
		"tat", "tt", "Tatar",
		"tel", "te", "Telugu",
		"tem", "", "Timne",
		"ter", "", "Tereno",
		"tgk", "tg", "Tajik",
		"tgl", "tl", "Tagalog",
		"tha", "th", "Thai",
		"tib", "bo", "Tibetan",
		"tig", "", "Tigre",
		"tir", "ti", "Tigrinya",
		"tiv", "", "Tivi",
		"tli", "", "Tlingit",
		"tmh", "", "Tamashek",
		"tog", "to", "Tonga",
		"ton", "", "Tonga",
		"tru", "", "Truk",
		"tsi", "", "Tsimshian",
		"tsn", "tn", "Tswana",
		"tso", "ts", "Tsonga",
		"tuk", "tk", "Turkmen",
		"tum", "", "Tumbuka",
		"tur", "tr", "Turkish",
		"tut", "", "Altaic",
		"twi", "tw", "Twi",
		"tyv", "", "Tuvinian",
		"uga", "", "Ugaritic",
		"uig", "ug", "Uighur",
		"ukr", "uk", "Ukrainian",
		"umb", "", "Umbundu",
		"und", "", "Undetermined",
		"urd", "ur", "Urdu",
		"uzb", "uz", "Uzbek",
		"vai", "", "Vai",
		"ven", "", "Venda",
		"vie", "vi", "Vietnamese",
		"vol", "vo", "Volapuk",
		"vot", "", "Votic",
		"wak", "", "Wakashan languages",
		"wal", "", "Walamo",
		"war", "", "Waray",
		"was", "", "Washo",
		"wel", "cy", "Welsh",
		"wen", "", "Sorbian languages",
		"wol", "wo", "Wolof",
		"xho", "xh", "Xhosa",
		"yao", "", "Yao",
		"yap", "", "Yap",
		"yid", "yi", "Yiddish",
		"yor", "yo", "Yoruba",
		"zap", "", "Zapotec",
		"zen", "", "Zenaga",
		"zha", "za", "Zhuang",
		"zho", "zh", "Chinese",
		"zul", "zu", "Zulu",
		"zun", "", "Zuni",
		"nar", "", "Narrative",
		};

        /// <summary>
        /// One shared instance; its maps stay empty until the first call on it runs Init, after
        /// which all callers share the filled maps.
        /// </summary>
        static public MyLanguageList _m = new MyLanguageList();


    }
}
