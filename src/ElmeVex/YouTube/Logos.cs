/*
 * Caches images as files in one folder: Init sets the folder, an id is a file name inside it, and
 * GetImage loads that file or returns null if the id is empty, the file is missing or loading
 * fails.
 */
using System.IO;
using System.Drawing;
using System;

namespace ElmeVex.YouTube
{
    public class Logos
    {
        private string m_Path = "";

        public bool Init(string path)
        {
            try
            {
                if (!Directory.Exists(path))
                {
                    Directory.CreateDirectory(path);
                }
            }
            catch
            {}
            // The separator is added even when creating the folder failed; later lookups then just
            // find no files.
            m_Path = path + "\\";
            return true;
        }

        public static string GetImgIDfromHref(string url)
        {
            return url.Length > 7 ? url.Substring(7).Replace('/', '_') : "";
        }

        public Image GetImage(string id)
        {
			if( string.IsNullOrEmpty(id) )
                return null;
            if( !IsImagePresent(id) )
                return null;
            try
            {
                return Image.FromFile( GetImageName(id) );
            }
            catch
            {
                return null;
            }
        }

        public bool IsImagePresent(string id)
        {
            return File.Exists( GetImageName(id) );
        }

        public string GetImageName(string id)
        {
            return m_Path + id;
        }

    }
}
