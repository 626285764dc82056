/*
 * Holds one string per language code and converts implicitly to the string of whichever language
 * the table enumerates first, or null when it is empty. GetValue falls back to that same string
 * for a missing language. Both Add methods append text to every language already present without
 * ever creating a new one.
 */
using System;
using System.Collections;

namespace ElmeVex {
    public class MultiLanguageString: Hashtable {
        /// <summary>
        /// Hashtable enumeration does not follow insertion order, so with several languages it is
        /// not fixed which one is returned.
        /// </summary>
        public static implicit operator string(MultiLanguageString mlstr) {
            string lang = null;
            if (mlstr != null) {
                foreach (string keyLang in mlstr.Keys) {
                    lang = keyLang;
                    break;
                }
            }

            if (lang == null) {
                return(null);
            } else {
                return((string)mlstr[ lang ]);
            }
        }

        public string GetValue(string lang) {
            if (!this.Contains(lang)) {
                return (string)this;
            } else {
                return((string)this[ lang ]);
            }
        }


        public void Add(MultiLanguageString mlstr, bool newLine) {
            if (this.Keys.Count <= 0) {
                return;
            }
            // The keys are copied first because assigning through the indexer while enumerating
            // Keys would invalidate the enumerator.
            string[] languages = new string[this.Keys.Count];
            this.Keys.CopyTo(languages, 0);

            foreach (string lang in languages) {
                // Languages that only mlstr has are ignored.
                if (mlstr.Contains(lang)) {
                    string value = (string)this[ lang ];
                    if (newLine) {
                        value += "\r\n";
                    }
                    value += (string)mlstr[ lang ];
                    this[ lang ] = value;
                }
            }
        }

        public void Add(string s, bool newLine) {
            if (this.Keys.Count <= 0) {
                return;
            }
            string[] languages = new string[this.Keys.Count];
            this.Keys.CopyTo(languages, 0);

            foreach (string lang in languages) {
                string value = (string)this[ lang ];
                if (newLine) {
                    value += "\r\n";
                }
                value += s;
                this[ lang ] = value;
            }
        }
    }
}
