using System.Collections.Generic;
using BaseTypes;

namespace VOD
{
    /// <summary>A film of a catalogue: its info, its files, or its series with their files.</summary>
    public class VodFilm : VodBaseItem
    {
        public FilmInfo _FilmInfo = new FilmInfo();
        public List<VodFilmFile> SubStreams = new List<VodFilmFile>();
        public List<VodSeries> Series = new List<VodSeries>();
        /// <summary>Local file of the small logo once it is loaded.</summary>
        public string SmallLogoFile;

        public FilmInfo FilmInfo { get { return _FilmInfo; } }

        /// <summary>The file to open when the film has exactly one.</summary>
        public VodFilmFile SingleFile
        {
            get
            {
                if (SubStreams.Count == 1)
                    return SubStreams[0];
                if (SubStreams.Count == 0 && Series.Count == 1 && Series[0].Files.Count == 1)
                    return Series[0].Files[0];
                return null;
            }
        }

        public override string GetCaption() { return _FilmInfo._Caption; }

        /// <summary>Result of the logo download.</summary>
        public void OnImageUpdate(string fname, bool bError)
        {
            SmallLogoFile = bError ? null : fname;
        }

        /// <summary>A channel that plays the file (its id made from the url on the source's device).</summary>
        public Channel GetAsEngineChannel2(DeviceID devID, VodNode node, VodFilmFile file)
        {
            if (file == null)
                file = SingleFile;
            if (file == null)
                return null;
            var id = new ChannelID();
            id.m_DevID = devID;
            id.GenTransponderID(file.Url);
            var ch = new Channel(id);
            ch.m_Url = file.Url;
            ch.m_Caption = GetCaption();
            if (file != SingleFile && !string.IsNullOrEmpty(file.Caption))
                ch.m_Caption += " - " + file.Caption;
            return ch;
        }
    }
}
