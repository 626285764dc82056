using System;

namespace VOD
{
    /// <summary>What a source can do.</summary>
    [Flags]
    public enum ESourceFlags { None = 0, OnlineSearch = 1, OnlyOneFile = 2, Genres = 4, Sort = 8 }

    /// <summary>An order a list can be sorted in.</summary>
    public class VodSortType
    {
        public VodRequestParams.ESortType Type;
        public string Caption;

        public VodSortType(VodRequestParams.ESortType type, string caption)
        {
            Type = type;
            Caption = caption;
        }

        public bool IsSame(VodSortType t) { return t != null && t.Type == Type; }
    }

    /// <summary>A search in a catalogue.</summary>
    public class VodFilterParams
    {
        public string Name;
    }
}
