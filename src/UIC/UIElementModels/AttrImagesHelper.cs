/*
 * Works out up to four attribute icons for a channel node: archive, favorites, parental control,
 * crypted and dislike, in that priority order. The array is built on the first GetAttrImg call and
 * reused until Reset, so later calls return the icons of the node first seen.
 */
using System;

namespace UIC.UIElementModels
{
    public class AttrImagesHelper
    {
        #region AttrImage Types

        public EAttrImage[] _AttrImageTypes;

        /// <summary>
        /// Non-channel nodes get None. Slots not filled hold the enum's default value, and index
        /// must be 0 to 3. If the first four attributes all apply, dislike is dropped by the nMax
        /// &lt; 4 check.
        /// </summary>
        public EAttrImage GetAttrImg(int index, ChList.Node node)
        {
            if (node.Type != ChList.Node.EType.Channel)
                return EAttrImage.None;

            if (_AttrImageTypes == null)
            {
                var ch = node.Channel;

                _AttrImageTypes = new EAttrImage[4];
                int nMax = 0;

                if (IsArchivePresent(ch))
                    _AttrImageTypes[nMax++] = EAttrImage.Archive;

                if (ch.Favorites != 0)
                    _AttrImageTypes[nMax++] = EAttrImage.Favorites;

                if (ch.IsFlag(BaseTypes.EChFlags.ParentControlOn))
                    _AttrImageTypes[nMax++] = EAttrImage.ParentControl;

                if (ch.IsFlag(BaseTypes.EChFlags.Crypted))
                    _AttrImageTypes[nMax++] = EAttrImage.Crypted;

                if (CPC.Engines.Storage.ChannelsCountersManager.IsDislikeChannel(ch))
                    if (nMax < 4)
                        _AttrImageTypes[nMax++] = EAttrImage.Dislike;

            }

            return _AttrImageTypes[index];
        }

        private bool IsArchivePresent(BaseTypes.Channel ch)
        {
            // An archive counts as present only for a positive ArchiveRecordTime.
            if (ch.ArchiveRecordTime > TimeSpan.Zero)
                return true;

            return false;
        }

        public void Reset()
        {
            _AttrImageTypes = null;
        }

    }

    #endregion

}
