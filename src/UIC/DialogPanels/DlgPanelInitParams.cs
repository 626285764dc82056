/*
 * Carries the arguments used to open or update a dialog panel. Several named properties share two
 * backing fields, so each string accessor reads and writes StringA. Provider, DeviceID,
 * SchedulerItem, AnimationEffect, ObjectParam, Node, ChannelTree and TvSourceItem all read and
 * write _params. Setting any one of these replaces what the others return, so an instance holds
 * only one such object at a time. Constructors set the menu mode, node, provider, result action or
 * animation effect as needed.
 */
using System;
using UIC;
using UIC.DialogPanels;
using UIC.LeftSide;
using UIC.MenuModels;
using UIC.Managers;
using CPC;
using Providers;
using ChList;
using ProvidersEngine;
using NoPCL;
using UIC.AppWindows;
using UIC.PlatformDepended;
using UIC.Helpers;
using CPC.Scheduler;
using UIC.MultiChannel;
using VOD;
using BaseEngine;
using CPC.Engines.Settings;
using CPC.Customization;
using EMenuMode = UIC.LeftSide.EMenuMode;
using MenuPanelResult = UIC.LeftSide.MenuPanelResult;

namespace UIC.DialogPanels
{
  public class DlgPanelInitParams
  {
    public bool ForceLeftPanelReset;

    public EMenuMode MenuMode;

    public DialogResultAction ResultAction;

    /// <summary>
    /// StringA sits behind Caption, Url and ErrorText2. For example, setting Url to a value makes
    /// Caption return that same value.
    /// </summary>
    private String StringA, StringB;

    /// <summary>
    /// Backs every typed object accessor below. The accessors using "as" return null on a type
    /// mismatch, while the cast accessors throw when a different non-null object is stored.
    /// </summary>
    private object _params = null;


    public object TagForResultOrSecondParam;
    public MenuPanelResult Result;
    public AppWindow OwnerAppWindowForPpopup;

    public SimpleEventHandler PopupOKEvent;
    public SimpleEventHandler PopupDoCloseOwner2;
    public SimpleEventHandler OKCancelForControlPassword;
    public PlatformDepended.IPlatformDialogs.RenameEventHandler RenameEvent;
    /// <summary>
    /// Captured from GraphID.Current() when the instance is created, not when it is read.
    /// </summary>
    public BaseEngine.GraphID GraphID = BaseEngine.GraphID.Current();

    public String PopupCustomText;
    public SimpleEventHandler PopupCustomEvent;

    public bool BoolParam = false;

    public String Caption
    {
      get { return StringA; }
      set { StringA = value; }
    }

    public String DialogText
    {
      get { return StringB; }
      set { StringB = value; }
    }

    public String Url
    {
      get { return StringA; }
      set { StringA = value; }
    }

    public String ErrorText2
    {
      get { return StringA; }
      set { StringA = value; }
    }


    public Provider Provider
    {
      get
      {
        return _params as Provider;
      }
      set
      {
        _params = value;
      }
    }

    /// <summary>
    /// A null _params yields DeviceID.Empty(), and any other stored type makes the cast throw.
    /// </summary>
    public BaseTypes.DeviceID DeviceID
    {
      get
      {
        if ( _params == null )
          return BaseTypes.DeviceID.Empty();
        else
          return (BaseTypes.DeviceID)_params;
      }
      set
      {
        _params = value;
      }
    }

    public CPC.Scheduler.SchedulerItem SchedulerItem
    {
      get
      {
        return (CPC.Scheduler.SchedulerItem)_params;
      }
      set
      {
        _params = value;
      }
    }

    /// <summary>
    /// With nothing stored, the default is Normal. A stored Provider or Node, for example, makes
    /// this cast throw.
    /// </summary>
    public UIC.Managers.AnimationManager.EEffect AnimationEffect
    {
      get
      {
        if (_params == null )
          return AnimationManager.EEffect.Normal;
        else
          return (AnimationManager.EEffect)_params;
      }
      set
      {
        _params = value;
      }
    }

    /// <summary>
    /// Read-only view of BoolParam, so BoolParam is the field to set.
    /// </summary>
    public bool bShowDisableTvSource
    {
      get
      {
        return BoolParam;
      }
    }

    public object ObjectParam
    {
      get
      {
        return _params;
      }
      set
      {
        _params = value;
      }
    }

    public Node Node
    {
      get
      {
        return _params as Node;
      }
      set
      {
        _params = value;
      }
    }

    /// <summary>
    /// A stored Node yields its parent tree, so the constructor that takes a mode and a node also
    /// supplies a ChannelTree. Setting a tree directly replaces any stored node.
    /// </summary>
    public ChannelTree ChannelTree
    {
      get
      {
        if ( _params is Node)
          return (_params as Node).ParentChannelTree;

        return _params as ChannelTree;
      }
      set
      {
        _params = value;
      }
    }

    public CPC.Engines.SetChannelParams _SetChannelParams = null;

    public TvSourceItem TvSourceItem
    {
      get
      {
        return _params as TvSourceItem;
      }
      set
      {
        _params = value;
      }
    }


    public UicMenuItem ParentItem = null;

    public DlgPanelInitParams()
    {
    }

    public DlgPanelInitParams(EMenuMode mm)
    {
      MenuMode = mm;
    }

    public DlgPanelInitParams(EMenuMode mm, Node node)
    {
      MenuMode = mm;
      Node = node;
    }

    public DlgPanelInitParams(UIC.Managers.AnimationManager.EEffect hm)
    {
      AnimationEffect = hm;
    }

    public DlgPanelInitParams(Provider prov)
    {
      Provider = prov;
    }

    /// <summary>
    /// Sets both the provider and the action used for the dialog's result.
    /// </summary>
    public DlgPanelInitParams(Provider prov, DialogResultAction ra)
    {
      Provider = prov;
      ResultAction = ra;
    }

  }
}
