using System;

namespace VOD
{
    /// <summary>An entry of a VOD catalogue: a folder or a film.</summary>
    public abstract class VodBaseItem
    {
        /// <summary>Which data the source already gave for the item.</summary>
        [Flags]
        public enum EPresentFlags
        {
            None = 0, Caption = 1, Description = 2, SmallLogoUrl = 4, BigLogoUrl = 8, ReadyForOpen = 16,
            /// <summary>The film has a local guide entry.</summary>
            EPG_Local = 32,
            HasFilmInfo = 64, HasImageOfRequiredSource = 128, EPG = 256,
        }

        public enum EDataState { NOT_LOADED, LOADING, LOADED, ERROR_LOADING }

        public EPresentFlags PresentFlags;

        public abstract string GetCaption();

        /// <summary>Cover pictures of a film; null for other items.</summary>
        public string GetSmallCoverUrl() { var f = this as VodFilm; return f == null ? null : f.FilmInfo.SmallLogoUrl; }
        public string GetBigCoverUrl() { var f = this as VodFilm; return f == null ? null : f.FilmInfo.BigLogoUrl; }

        /// <summary>Id of the item inside its folder (for paths).</summary>
        public virtual string IRequestPathItem_GetItemID()
        {
            return GetCaption();
        }
    }

    /// <summary>A folder of a catalogue.</summary>
    public abstract class VodFolderBase : VodBaseItem
    {
    }

    /// <summary>A folder given by its caption and url (file system, share, server).</summary>
    public class VodSimpleFolder : VodFolderBase
    {
        public string Caption;
        public string Url;
        public string LogoUrl;

        public VodSimpleFolder(string caption, string url)
        {
            Caption = caption;
            Url = url;
            PresentFlags = EPresentFlags.Caption;
        }

        public override string GetCaption() { return Caption; }
        public override string IRequestPathItem_GetItemID() { return Url; }
    }

    /// <summary>A series: its children are the episodes.</summary>
    public class VodSerialFolder : VodSimpleFolder
    {
        public VodSerialFolder(string caption, string url)
            : base(caption, url)
        {
        }
    }
}
