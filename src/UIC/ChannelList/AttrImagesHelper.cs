/*
 * Builds, on first request, a cached table of up to four attribute icons for one channel-list row
 * and returns the icon in a given slot. The table is filled from the channel's flags in a fixed
 * order, then a selection mark may overwrite slot 1. It stays cached until Reset clears it, so a
 * change of node, flags or style shows only after a Reset.
 */
using CPC.Engines.Storage;
using System;
using EAttrImage = UIC.UIElementModels.EAttrImage;

namespace UIC.ChannelList
{
    public class AttrImagesHelper
    {
        /// <summary>
        /// Null means the table has not been built yet; unused slots keep the enum's default value.
        /// </summary>
        public EAttrImage[] _AttrImageTypes = null;

        public EAttrImage GetAttrImg(int index, ChList.Node node, ChannelItemBaseModel.EMode itemStyle)
        {
            if (_AttrImageTypes == null)
            {
                _AttrImageTypes = new EAttrImage[4];

                if (node.Type == ChList.Node.EType.Channel)
                {
                    var ch = node.Channel;


                    int i = 0;

                    if (IsArchivePresent(ch))
                        _AttrImageTypes[i++] = EAttrImage.Archive;

                    if (ch.Favorites != 0)
                        _AttrImageTypes[i++] = EAttrImage.Favorites;

                    if (ch.IsFlag(BaseTypes.EChFlags.LoginPassword))
                        _AttrImageTypes[i++] = EAttrImage.ParentControl;

                    if (ch.IsFlag(BaseTypes.EChFlags.Scrambled))
                        _AttrImageTypes[i++] = EAttrImage.Crypted;

                    if (ChannelsCountersManager.IsDislikeChannel(ch) && i < 4) _AttrImageTypes[i++] = EAttrImage.Dislike;
                }

                // Example: a scrambled favorite channel with an archive fills slot 0 with Archive,
                // slot 1 with Favorites and slot 2 with Crypted; a Checked mark then replaces slot
                // 1 with Selected.
                var mark = node.Mark;

                if (mark != ChList.Node.EMark.NoMark)
                {
                    // Every listed style sets slot 1, the same as the default, so a mark always
                    // lands in slot 1 and replaces whatever attribute the channel put there.
                    int ind = 1;
                    switch (itemStyle)
                    {
                        case ChannelItemBaseModel.EMode.LargeLogo: ind = 1; break;
                        case ChannelItemBaseModel.EMode.WithLogo2:
                        case ChannelItemBaseModel.EMode.NoLogoWithDescription: ind = 1; break;
                    }        
                    _AttrImageTypes[ind] = mark == ChList.Node.EMark.Checked ? EAttrImage.Selected : EAttrImage.SelectingCircle;
                }
            }
            return _AttrImageTypes[index];
        }

        bool IsArchivePresent(BaseTypes.Channel ch)
        {
            // A positive archive record time counts as an archive; zero or a negative time does
            // not.
            if(ch.ArchiveRecordTime>TimeSpan.Zero)
                return true;

            return false;
        }

        public void Reset()
        {
            _AttrImageTypes = null;
        }
    }
}
