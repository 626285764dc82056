using System;
using System.IO;
using CPC.Customization;
using CPC.PlatformDepended;
using Tools;

namespace PriroRel.Code.PlatformDependedCode
{
    class FtvLocalization : CPC.PlatformDepended.ILocalization
    {



        /// <summary>
        /// On PocketPC this opens Localization/name under the application folder, adding .txt only
        /// when there is no extension, and FileStream throws if the file is absent. Elsewhere it
        /// reads the embedded resource "LocFiles." + name, which can be null.
        /// </summary>
        public Stream CreateStreamWithLocalizationText(string name)
        {
            if (CPC.Customization.GlobalCPC.CpcPlatform == ECpcPlatform.PocketPC)
            {
               string fname = Path.Combine(MyFolders.GetApplicationPath().GetPath(),"Localization", name);
            
                if (Path.GetExtension(fname) == "")
                    fname += ".txt";
                return new FileStream(fname,FileMode.Open, FileAccess.Read);
            } else return FtvFunctions.CreateStreamFromTextResources("LocFiles."+ name);
        }


        protected string _TwoCharsNameCache = "";

        public virtual BaseTypes.LanguageID GetLocDefaultLanguageID()
        {
            return CPC.Loc.DefaultLanguageID;
        }

        public virtual string Get2CharsIDOfLocalization()
        {
            // An empty string means "not cached", so an empty Lng2ID is read again on every call.
            if (_TwoCharsNameCache == "") _TwoCharsNameCache = CPC.Loc.Lng2ID; 
            return _TwoCharsNameCache;
        }

        public string GetLocalRegion()
        {
            // "us" is returned if reading the current region throws.
            string vysl = "us";
            try
            {
                vysl = CfgString.ToLower(System.Globalization.RegionInfo.CurrentRegion.Name); // UWP

                // The switch runs once: "by" becomes "be", and only an original "be" becomes "de".
                switch (vysl) // překódovatelné kodové stránky
                {
                    case "by": vysl = "be"; break; // v UWP je zahraby zařazené na Bělarus, z ověřeného zdroje máme potvrzení orginálu instrukcí že to ob je Belzie    https://msdn.microsoft.com/en-us/library/hh859585.aspx
                    case "be": vysl = "de"; break; // tahle nemá duplikace , ale z pochopitelných důvodčů nechceme mít u Belgickách softu jen Němečtinu 
                }
            }
            catch (Exception e)
            {
                StartupLog.stWriteLine("loc: GetRegion ex " + e.ToString());
            }

            return vysl;
        }
    }

}
