/*
 * Holds what is known about one film: text fields that start as empty strings, plus the duration,
 * file size and provider date. It builds two display texts from these fields. One is the longer of
 * the two descriptions. The other is a block of localized "Name: value" lines for the filled extra
 * fields.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace VOD
{
    /// <summary>What is known about a film.</summary>
    public class FilmInfo
    {
        public string _Caption = "";
        public string OriginalCaption = "";
        public string ShortDescription = "";
        public string LongDescription = "";
        public string SmallLogoUrl = "";
        public string BigLogoUrl = "";
        public string Year = "";
        public string Country = "";
        public string Director = "";
        public string Actors = "";
        public string Scenario = "";
        public string Studio = "";
        public string Awards = "";
        public string TextGenres = "";
        public string Languages = "";
        public string MpaaRate = "";
        public string ImdbRate = "";
        public int DurationSec;
        public long FileSize;
        public bool FileSizeIsApproximate;
        public DateTime DateInProviderBase;

        /// <summary>The longest description there is.</summary>
        public string GetMaxDescription()
        {
            // Ties go to the long text, and a null description counts as length 0, so the result
            // is never null. For example, a long text of 10 chars and a short one of 25 returns
            // the short one.
            return (LongDescription ?? "").Length >= (ShortDescription ?? "").Length ? LongDescription ?? "" : ShortDescription;
        }

        /// <summary>
        /// "Name: value" lines of the filled fields; skip holds the indexes of lines not wanted,
        /// bShort leaves out the people, bWithCaption starts with the caption.
        /// </summary>
        public string CollectAdditionDescriptionText(List<int> skip, bool bShort, bool bWithCaption)
        {
            var sb = new StringBuilder();
            if (bWithCaption && !string.IsNullOrEmpty(_Caption))
                sb.AppendLine(_Caption);
            // The row order fixes the indexes that skip refers to, from 0 for Year to 11 for IMDb;
            // a duration of 5400 seconds prints as "01:30:00".
            string[,] f = {
                { "Year", Year }, { "Country", Country }, { "Genre", TextGenres }, { "Duration", DurationSec > 0 ? TimeSpan.FromSeconds(DurationSec).ToString() : "" },
                { "Director", Director }, { "Actors", Actors }, { "Scenario", Scenario }, { "Studio", Studio }, { "Awards", Awards },
                { "Languages", Languages }, { "MPAA", MpaaRate }, { "IMDb", ImdbRate },
            };
            for (int i = 0; i < f.GetLength(0); i++)
            {
                // Empty values are always left out. bShort drops rows 4 to 8, which are Director,
                // Actors, Scenario, Studio and Awards. A null skip list is allowed.
                if (string.IsNullOrEmpty(f[i, 1]) || (skip != null && skip.Contains(i)) || (bShort && i >= 4 && i <= 8))
                    continue;
                sb.Append(CPC.Loc.g.GetString(f[i, 0])).Append(": ").AppendLine(f[i, 1]);
            }
            // TrimEnd removes the last line break, and the result is "" when no field is filled.
            return sb.ToString().TrimEnd();
        }
    }
}
