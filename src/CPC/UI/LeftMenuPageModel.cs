/*
 * Shared types for switching and returning from the left menu panel. LeftPanelMode groups several
 * panel modes under broader checks. MenuPanelResult carries one typed value back from a menu
 * panel. MenuPanelInitParams carries the arguments for opening a panel. Several of its typed
 * properties share a single object slot, so only the value set last can be read back safely.
 */
using System;
using BaseTypes;
using CPC.UI;
using UIC.Managers;

namespace CPC.UI
{
  public class LeftPanelMode
  {
    /// <summary>
    /// NoneButHiding also counts as no panel.
    /// </summary>
    public static bool IsNone(ELeftPanelMode e)
    {
      return e == ELeftPanelMode.None || e == ELeftPanelMode.NoneButHiding;
    }

    /// <summary>
    /// Any of the three channel-list variants counts as a channel list.
    /// </summary>
    public static bool IsChannelList(ELeftPanelMode e)
    {
      return e == ELeftPanelMode.ChannelList_TvRadio ||
        e == ELeftPanelMode.ChannelList_History ||
        e == ELeftPanelMode.ChannelList_Undelete;
    }
  }

  public class MenuPanelResult
  {
    // Not thread safe
    public enum EType { Codepage, ServerSource, TimeZone, Bitrate, LnbType, Satellite }

    public EType Type;
    /// <summary>
    /// Single storage for every As* property; reading it as a type other than the one stored throws
    /// InvalidCastException.
    /// </summary>
    private object ValueO;
    public object Tag;
    public object PrevStateBundle;

    public string AsString { get { return (string)ValueO;} set{ValueO = value; } }
    public int AsInt { get { return (int)ValueO; } set { ValueO = value; } }
    public TimeSpan AsTimeSpan { get { return (TimeSpan)ValueO; } set { ValueO = value; } }

    public MenuPanelResult(EType t, int v)
    {
      Type = t;
      ValueO = v;
    }
    public MenuPanelResult(EType t, TimeSpan v)
    {
      Type = t;
      ValueO = v;
    }
    public MenuPanelResult(EType t, string v)
    {
      Type = t;
      ValueO = v;
    }
  }

  public class MenuPanelInitParams
  {

    public bool ForceLeftPanelReset;
    public EMenuMode MenuMode;
    public ProvidersEngine.DialogResultAction ResultAction;
    // For show error
    public string ErrorText;
    // For non immethod call in the same threat
    private object _params;
    /// <summary>
    /// Uses as, so this returns null rather than throwing when the slot holds another type.
    /// </summary>
    public Providers.Provider Provider { get { return _params as Providers.Provider; } set { _params = value; } }
    public DeviceID DeviceID
    {
      get
      {
        // When the slot is empty this falls back to DeviceID.Empty() instead of casting null.
        if (_params != null) return (DeviceID)_params;
        return DeviceID.Empty();
      }
      set
      {
        _params = value;
      }
    }
    public CPC.Scheduler.SchedulerItem SchedulerItem { get { return (Scheduler.SchedulerItem)_params; } set { _params = value; } }
    public AnimationManager.EEffect AnimationEffect
    {
      // When the slot is empty this defaults to Normal.
      get { if (_params != null) return (AnimationManager.EEffect)_params; return AnimationManager.EEffect.Normal; }
      set { _params = value; 
      }
    }

    public object ObjectParam { get { return _params; } set { _params = value; } }

    public bool BoolParam;
    public ChList.Node Node { get { return (ChList.Node)_params; } set { _params = value; } }
    public Providers.TvSourceItem TvSourceItem { get { return (Providers.TvSourceItem)_params; } set { _params = value; }}
    public UIC.MenuModels.UicMenuItem ParentItem;
    public object TagForResult;

    /// <summary>
    /// Captured from GraphID.Current() when the object is constructed, not when it is used.
    /// </summary>
    public BaseEngine.GraphID GraphID = BaseEngine.GraphID.Current();
    public Engines.SetChannelParams _SetChannelParams;
    public MenuPanelResult Result;
    public MenuPanelInitParams()
    {
    }
    public MenuPanelInitParams(EMenuMode mm)
    {
      MenuMode = mm;
    }
    public MenuPanelInitParams(EMenuMode mm, ChList.Node node)
    {
      MenuMode = mm;
      Node = node;
    }
    public MenuPanelInitParams(AnimationManager.EEffect hm)
    {
      AnimationEffect = hm;
    }
    public MenuPanelInitParams(Providers.Provider prov)
    {
      Provider = prov;
    }

    public MenuPanelInitParams(Providers.Provider prov, ProvidersEngine.DialogResultAction ra)
    {
      Provider = prov;
      ResultAction = ra;
    }

    /// <summary>
    /// Only Menu mode compares parameters: two sets match when their MenuMode values are equal, and
    /// a null on either side gives false. Every other mode reports the same, whatever the
    /// parameters.
    /// </summary>
    public static bool IsSame(ELeftPanelMode mode, MenuPanelInitParams p1, MenuPanelInitParams p2)
    {
      if (mode == ELeftPanelMode.Menu)
      {
        if (p1 == null || p2 == null) return false;
        return p1.MenuMode == p2.MenuMode;
      }
      return true;
    }
  }
}
