/*
 * Decides how channel list rows are laid out and whether the nodes about to be shown carry logos
 * or descriptions. An instance keeps per-window layout flags: EPG mode is read once in the
 * constructor, and OnChangeLayout refreshes the logo and description flags together with the
 * global search flag. The static scans stop at the first matching node, and
 * IsDescriptionPresentInList relies on ChListRenderFunctions.IsChannelDescriptionOrEpg for channel
 * nodes.
 */
using System;
using System.Collections.Generic;

using UIC.AppWindows;
using UIC.RightSide;
using UIC.LeftSide;
using CPC;
using ChList.Tree;
using ChList;

using EPG;
using BaseTypes;

namespace UIC.ChannelList
{
  //-------------------------------------------------------------------
  public class ChListLayoutCreatorParams2
  {
    public enum ESizingMode { Fixed, NeedDetect, Detected };

    public ESizingMode _SizingMode = ESizingMode.NeedDetect;


    public bool _bNoDescription = false;
    public bool _bShowDescriptionPresent;
    public ChannelListViewSetNodesParams.ELogoPresent _LogoPresentInList;
    public bool _IsRootSearchingMode ;
    public bool _bEpgMode;
    public AppWindow OwnerAppWindow;
    public ChListLayoutCreatorParams2(AppWindow w)
    {
      OwnerAppWindow = w;
      // OnChangeLayout does not refresh this, so it keeps the EPG mode from construction time.
      _bEpgMode = w.ChannelListState.bEpgMode;
    }


    public void OnChangeLayout(ChannelListViewSetNodesParams.ELogoPresent logoPresent, bool bShowDescriptionPresent)
    { 
      _LogoPresentInList = logoPresent;
      _bShowDescriptionPresent = bShowDescriptionPresent;
      _IsRootSearchingMode = OwnerAppWindow.ChannelListState.IsGlobalSearching;
    }


   /// <summary>
   /// Checks run in priority order: OnlyDescription first, then Grid only when the column mode is
   /// not AlwaysOne, then the logo and description flags. Example: Grid style with AlwaysOne and a
   /// logo present reaches the logo branch and, not being the small style, gives LargeLogo.
   /// </summary>
   public static ChannelItemBaseModel.EMode SelectChannelItemLayoutMode(ChannelListViewSetNodesParams setNodesParams, ChannelListModel.EColumnMode cm)
   {
      if (setNodesParams.LogoStyle == ETreeLayoutStyle.OnlyDescription)
      {
        return ChannelItemBaseModel.EMode.NoLogoWithDescription;
      }

      if (setNodesParams.LogoStyle == ETreeLayoutStyle.Grid
        && cm != ChannelListModel.EColumnMode.AlwaysOne)
      {
        return ChannelItemBaseModel.EMode.Grid;
      }

      if (setNodesParams.LogoPresent == ChannelListViewSetNodesParams.ELogoPresent.Present)
      {
        return (setNodesParams.LogoStyle == ETreeLayoutStyle.Smal_Desctiption_Logo ? ChannelItemBaseModel.EMode.WithLogo2 : ChannelItemBaseModel.EMode.LargeLogo);
      }
      else
      {
        return (setNodesParams.IsDescrPresent ? ChannelItemBaseModel.EMode.NoLogoWithDescription : ChannelItemBaseModel.EMode.NoLogoNoDescr);
      }

    }

    //------------------------------------
    public static bool IsLogoPresentInList(List<Node> nodes)
    {
      try
      {
        // Non-channel nodes are skipped; a null list or a failing lookup is caught, logged and
        // gives false.
        foreach (Node n in nodes)
        {
          if (n.Type == Node.EType.Channel)
          {
            if (global::Tools.ChannelLogosManager.IsChannelHaveLinkToLogo(n.Channel))
            {
              return true;
            }
          }
        }

      }
      catch (Exception ex)
      {
        UILog.Log("IsLogoPresentInList crash " + ex);
      }

      return false;
    }

    //--------------------------------------------------------------------------------------------
    public static bool IsDescriptionPresentInList(AppWindow wnd, List<Node> nodes , out bool progressNeed )
    {
      progressNeed = false;

      ERightSideMode mode = wnd.IUIMainApi_VideoPanel_GetMode();
      // Scanning happens only with compact style off or the video panel in NoneExt2 or
      // RadioOnTop2; any other mode returns false at once.
      bool bNoDiscardNeed = !Options.bChListCompactStyle || mode == ERightSideMode.NoneExt2;

      if ( !bNoDiscardNeed && mode != ERightSideMode.RadioOnTop2 )
        return false; // порядком устал. Выглядит уже не очень. Хотя мне изначально нравилась идея Custom-описания

      try
      {
        
          bool customInfo = false;
          foreach (Node n in nodes)
          {
            // Menu item nodes always report a custom description, so one of them in the list is
            // enough to return true.
            if (n.IsHaveCustomDescription(ref customInfo) && customInfo)
              return true;

            switch (n.Type)
            {
              case Node.EType.Channel:
                {
                  bool needDescription = Options.bShowGuideDescriptionInChannelList;

                  // The callee only ever sets progressNeed to true, so it reflects the channels
                  // checked up to the first hit; exceptions are swallowed and yield false.
                  if (ChListRenderFunctions.IsChannelDescriptionOrEpg(n.Channel, needDescription, ref progressNeed))
                  {
                    return true;
                  }
                }

                break;
            }
          }
        
      }
      catch
      {

      }

      return false;
    }
  }
}
