/*
 * Defines a base API command whose virtual members default to doing nothing and reporting failure,
 * for subclasses to override. It also scans error XML for message and code elements, logging each,
 * and converts Unix timestamps to and from DateTime.
 */
using System;
using System.Xml;


namespace ElmeVex.Providers.CydanorTV.API {
    internal class ApiCommand {
        private static long g_SaveForDebugIndex = -1;

        public virtual bool Do() { return false; }
        public virtual bool ApplyResult(String text) { return false; }
        public virtual String GetCaption() { return ""; }
        public virtual void OnError() {}

        protected String ErrorXmlHelper(XmlTextReader reader) {
            String error = "error";
            reader.XmlResolver = null;
            // The do-while tests the reader's current node before the first Read, so an
            // already-positioned start element is not skipped.
            do {
                if (!reader.IsStartElement()) continue;
                switch (reader.Name.ToLower()) {
                    case "message":
                        // A later message element overwrites an earlier one; if none is found, the
                        // result stays "error".
                        error = reader.ReadString();
                        ApiManager._m.m_Log.WriteLine("Message: " + error);
                        break; 
                    case "code":
                        ApiManager._m.m_Log.WriteLine(String.Format("Code: {0}", reader.ReadString()));
                        break;
                }

            } while (reader.Read());
            return error;
        }
        
        internal void SaveForDebug(String name,String text) {
        }


        protected static DateTime ConvertFromUnixTimestamp(double timestamp) {
            var origin = new DateTime(1970, 1, 1, 0, 0, 0, 0);
            // Example: 86400 gives 1970-01-02 00:00, with no time-zone conversion.
            return origin.AddSeconds(timestamp);
        }

        protected static Double ConvertToUnixTimestamp(DateTime date) {
            var origin = new DateTime(1970, 1, 1);
            var diff = date - origin;
            // Dates before 1970 give negative values; fractional seconds are kept.
            return diff.TotalSeconds;
        }
    }
}
