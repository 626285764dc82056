using System.Collections.Generic;
using ChList;
using CPC.Engines;
using UIC.LeftSide;
using UIC.MenuModels;
using static CPC.Loc;
using static UIC.PlatformDepended.API;

namespace UIC.Actions.Items
{
    /// <summary>
    /// Flips the current favourites bit of the selected or playing channel.
    /// </summary>
    public class FavoriteStateSwitch : BaseAction
    {
        public FavoriteStateSwitch()
        {
            _RcKey = "Favorites";
        }

        public override string GetCaption() { return g.GetString("Favorite"); }
        public override EAction GetID() { return EAction.FavoriteStateSwitch; }
        public override EActionType GetActionType() { return EActionType.ChangeChannel; }
        public override string GetECommandString() { return ECommandStrings.ToggleFavorite; }

        /// <summary>
        /// Falls back to the node of the playing channel when the node is missing or not a
        /// channel. False when no node is found.
        /// </summary>
        public static bool SwitchFavoriteStateAndSave(Node node, int bit_index)
        {
            if (node == null || node.Type != Node.EType.Channel)
            {
                BaseTypes.Channel ch = CurrentChannelStore.UI_GetCurrent_Channel();
                if (ch == null) return false;
                node = TreesManager.FindChannelNodeByChannel(ch);
                if (node == null) return false;
            }
            // bit_index must stay below 31.
            node.Channel.SetFavorites(bit_index, (node.Channel.Favorites & (1u << bit_index)) == 0);
            FavoritesTree.stAfterChangeAttr(new List<Node>() { node }, bit_index);
            return true;
        }

        /// <summary>
        /// In a channel list the panel toggles its own selection; elsewhere the node is toggled.
        /// A failure plays the error sound.
        /// </summary>
        public static void SwitchFavoriteState(bool showChannelList, int bit_index, Node node)
        {
            var wnd = ActionsWindow;
            if (wnd.IUIMainApi_GetMenuMode() == ELeftSideMode.ChannelList_TvRadio || wnd.IUIMainApi_GetMenuMode() == ELeftSideMode.ChannelList_History)
            {
                ChListOptions._m.m_CurrentFavoriteBitIndex = bit_index;
                if (!wnd.IUIMainApi_SendSimpleCommand(AppWindows.EUICSimpleCommands.FavoritesSwitch))
                    UiSounds.PlayError();
            }
            else if (!SwitchFavoriteStateAndSave(node, bit_index))
                UiSounds.PlayError();
            else if (showChannelList)
                MenuPanelFunctions.ShowEpgOrTvChannelList(wnd);
        }

        public override void Execute(ExecuteParam prm)
        {
            SwitchFavoriteState(false, ChListOptions._m.m_CurrentFavoriteBitIndex, null);
        }
    }
}
