/*
 * Helpers that load text from embedded resources chosen by the running Xamarin.Forms platform, and
 * build image sources from files; both return null instead of throwing on failure.
 */
using NoPCL;
using System;
using System.IO;
using System.Reflection;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Resources;


namespace PriroRel.Code
{
    internal class FtvFunctions
    {

        #region===  ResourcesFiles  ===========================================================


        /// <summary>
        /// Vrací připravený stream načtený z resourcefile
        /// V Xamarinu je potřeba někdo implementovaný stream, ne jen odkaz na resource .Net 
        /// </summary>
        /// <param name="name">Název souboru z resourcefiles</param>
        /// <returns></returns>
        public static Stream CreateStreamFromTextResources(string name)
        {
            // Appends .txt only if the name contains .txt nowhere, e.g. LocFiles.en becomes
            // LocFiles.en.txt.
            if (name.IndexOf(".txt") < 0) name += ".txt";
            Stream stream = null;
            try
            {


                // Stays empty on platforms not listed below, so the lookup then uses the bare
                // name.
                string resbodypath = ""; // je jiná v UWP a Android


                switch (Xamarin.Forms.Device.RuntimePlatform)
                {
                       
                    case Device.macOS:
                        resbodypath = "PriroRel.macOS.Resources.";
                        break;
                    case Device.iOS:
                        resbodypath = "PriroRel.iOS.Resources.";
                        break;
                    case Device.Android:
                        resbodypath = "PriroRel.Droid.Resources.";
                        break;
                    case Device.UWP:
                        // The prefix is built from the assembly name of App rather than a fixed
                        // string.
                        resbodypath = typeof(App).GetTypeInfo().Assembly.GetName().Name + ".UWP.Resources.";
                        break;
                    case Device.WPF:
                        resbodypath = "PriroRel.WPF.Resources.";
                        break;

                }



                // Searches the assembly holding this code; a missing resource yields null here.
                stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(resbodypath + name);

            }
            catch
            {

            }

            return stream;

        }



        public static ImageSource LoadImageSourceFromFile(PclFile file)
        {
            ImageSource imgresult = null;
            try
            {
                // FromStream receives a delegate, so the file is opened when the image is loaded,
                // after this try block has returned.
                imgresult = ImageSource.FromStream(file.OpenExistsStreamForRead);
            }
            catch
            {

            }


            return imgresult;

        }

        #endregion  ==========ResourcesFiles



    }
}
