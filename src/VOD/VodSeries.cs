/*
 * Holds a series as a caption plus the list of its film files.
 */
using System.Collections.Generic;

namespace VOD
{
    public class VodSeries
    {
        public string Caption;

        public List<VodFilmFile> Files = new List<VodFilmFile>();
    }
}
