/*
 * Favorite star for the current item. For VOD-device channels, the state is whether the VOD node
 * of the last not-stopped playback is in the VOD processor's favorites list. For other channels,
 * it is a non-zero Favorites field. GetResourceID caches the state in _LastValue. The visibility
 * rule hides VOD channels and, for the rest, refreshes the button when the cache is stale. A click
 * toggles the favorite and refreshes.
 */
using VOD;
using BaseTypes;
using CPC.Engines.Storage;
using static CPC.PlatformDepended;
using Providers.Devices;


namespace UIC.OSD.ChannelInfo.Indicators
{
    class IndicatorFavorites : IndicatorBase
    {
        /// <summary>
        /// Favorite state seen by the last image lookup. It is compared in IsItRequiredToShow to
        /// detect a change.
        /// </summary>
        private bool _LastValue = false;

        public IndicatorFavorites(object parent, IIndicatorButtonFactory factory) : base(parent, factory)
        {

        }

        public override string GetResourceID()
        {
            BaseTypes.Channel channel = CPC.Engines.CurrentChannelStore.UI_GetCurrent_Channel();
            // The VOD branch is chosen by the device ID of the store's current channel. With no
            // channel, the else branch yields false.
            if(channel != null && NetProviders.IsVodDeviceID(channel.m_ID.m_DevID))
            {
                _LastValue = IsVodFavorites();
            }
            else
            {
                _LastValue = channel != null && channel.Favorites != 0;
            }
            return _LastValue ? "list_favorite" : "list_favorite_disabled";
        }

        public override string GetToolTip()
        {
            return CPC.Loc.g.GetString("ChannelListCaption_Favorites");
        }

        /// <summary>
        /// Any missing link yields false: no playback params, no VOD node, no manager or processor,
        /// or no favorites list. Membership uses the list's own Contains comparison.
        /// </summary>
        private bool IsVodFavorites()
        {
            var p = CPC.Engines.CurrentChannelStore.GetLastNotStoppedPlaybackParams();
            if(p == null) return false;
            var vodNode = p.VodNode;
            if(vodNode == null) return false;
            if(UIC.RightSide.UicVOD.UicVodManager._m == null || UIC.RightSide.UicVOD.UicVodManager._m.VodProcessor == null) return false;         
            var favorites = UIC.RightSide.UicVOD.UicVodManager._m.VodProcessor.GetVodFavoritesList();
            if(favorites == null) return false;
            return favorites.Contains(vodNode);
        }

        protected override bool IsItRequiredToShow(UpdateVisibleParams p)
        {
            // VOD channels are always hidden here, even though GetResourceID has a VOD path.
            if(p.Channel == null) return false;
            if(NetProviders.IsVodDeviceID(p.Channel.m_ID.m_DevID)) return false;
            // срабатывает при переключении
            if(_LastValue != (p.Channel.Favorites != 0))
            {
                if (_Button != null) _Button.UpdateLogoImageAndVisible();
            }           
            return true;
        }

        public override void OnClick()
        {
            if (IsVisible2)
            {
                // Toggles the favorite bit selected by the current favorite bit index in the
                // channel list options, then refreshes the image from the new state.
                UIC.Actions.Items.FavoriteStateSwitch.SwitchFavoriteStateAndSave(null, ChList.ChListOptions._m.m_CurrentFavoriteBitIndex);

                if (_Button != null) _Button.UpdateLogoImageAndVisible();
            }
        }
    }
}
