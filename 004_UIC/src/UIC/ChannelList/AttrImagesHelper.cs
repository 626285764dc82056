/*
 * Builds and caches, for one list row, up to four attribute icon kinds for a channel-list node, so
 * item bindings can read them by slot without recomputing. GetAttrImg fills the array on its first
 * call from the node's channel flags and mark, then serves later calls from that array until Reset
 * clears it.
 */
namespace UIC.ChannelList
{
    using System;
    using BaseTypes;
    using ChList;
    using CPC;
    using CPC.ChList;
    using CPC.Customization;
    using CPC.Engines.Storage;
    using CPC.Loc;

    using static UIC.ChannelList.ChannelItemBaseModel.EMode;
    using static ChList.Node.EMark;

    using static AppData.Data;
    using static CPC.Loc.g;
    using UIC.Drawings;

    public class AttrImagesHelper // помогает быстро получить картинки аттрибутов
    {
        /// <summary>
        /// Four slots, filled left to right; slots left unfilled keep the enum's default value.
        /// Null means not yet computed.
        /// </summary>
        public EAttrImage[] _AttrImageTypes;

        /// <summary>
        /// The node and itemStyle are used only on the first call after construction or Reset;
        /// later calls return the cached slot whatever node they pass. index must be 0 to 3.
        /// </summary>
        public EAttrImage GetAttrImg(int index, ChList.Node node, ChannelItemBaseModel.EMode itemStyle)
        {
            if (_AttrImageTypes == null)
            {
                _AttrImageTypes = new EAttrImage[4];
                if (node.Type == ChList.Node.EType.Channel)
                {
                    Channel ch = node.Channel;
                    // Example: a channel with archive time and the Crypted flag gets slot 0
                    // Archive and slot 1 Crypted. The first four checks can fill at most four
                    // slots, so only Dislike needs the bound check.
                    int i = 0;
                    if (IsArchivePresent(ch))
                        _AttrImageTypes[i++] = EAttrImage.Archive;
                    if (ch.Favorites != 0)
                        _AttrImageTypes[i++] = EAttrImage.Favorites;
                    if (ch.IsFlag(EChFlags.NeedParentControl)) _AttrImageTypes[i++] = EAttrImage.ParentControl;
                    if (ch.IsFlag(EChFlags.Crypted)) _AttrImageTypes[i++] = EAttrImage.Crypted;
                    if (ChannelsCountersManager.IsDislikeChannel(ch) && i < 4)
                        _AttrImageTypes[i++] = EAttrImage.Dislike;
                }

               {
                    // The mark icon goes into slot 1 for every style and replaces any attribute
                    // written there; CHECKED gives the check icon, any other non-NONE mark gives
                    // the circle.
                    Node.EMark mark = node.Mark;
                    if (mark != Node.EMark.NONE)
                    {
                        int i = 1;
                        switch (itemStyle)
                        {
                            case LargeLogo: i = 1; break;
                            case WithLogo2:
                            case NoLogoWithDescription:
                                i = 1;
                                break;
                        }
                        _AttrImageTypes[i] = mark == CHECKED ? EAttrImage.MarkedCheck : EAttrImage.MarkedCircle;
                    }
                }
            }
            return _AttrImageTypes[index];
        }

        /// <summary>
        /// Archive counts as present only when the record time is strictly positive.
        /// </summary>
        private bool IsArchivePresent(Channel ch)
        {
            if (ch.ArchiveRecordTime > System.TimeSpan.Zero)
                return true;
            return false;
        }

        public void Reset() { this._AttrImageTypes = null; }
    }
}
