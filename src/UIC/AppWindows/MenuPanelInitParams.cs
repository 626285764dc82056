/*
 * Carries everything needed to open or update a left menu page. Most typed properties share the
 * single _params slot, so setting any one of them replaces the others. The "as" getters give null
 * when the slot holds another type. The DeviceID, SchedulerItem and AnimationEffect getters cast
 * directly and throw InvalidCastException on a mismatch.
 */
using UIC.MenuModels;

namespace UIC.AppWindows
{
  public class MenuPanelInitParams
  {
    private object _params;

    public bool ForceLeftPanelReset;

    public EMenuMode MenuMode;
    
    public Providers.Provider Provider { get { return _params as Providers.Provider; } set { _params = value; } }
    /// <summary>
    /// A null slot returns DeviceID.Empty instead of casting.
    /// </summary>
    public BaseTypes.DeviceID DeviceID { get { if (_params != null) return (BaseTypes.DeviceID)_params; return BaseTypes.DeviceID.Empty; } set { _params = value; } }
    public CPC.Scheduler.SchedulerItem SchedulerItem { get { return (CPC.Scheduler.SchedulerItem)_params; } set { _params = value; } }
    /// <summary>
    /// A null slot returns Normal. The effect shares the slot with every other object parameter.
    /// </summary>
    public Managers.AnimationManager.EEffect AnimationEffect { get { if (_params != null) return (Managers.AnimationManager.EEffect)_params; return Managers.AnimationManager.EEffect.Normal; } set { _params = value; } }

    public object ObjectParam { get { return _params; } set { _params = value; } }

    public ProvidersEngine.DialogResultAction ResultAction;
    public string ErrorText;

    /// <summary>
    /// Taken from GraphID.Current() when the object is constructed, not when it is used.
    /// </summary>
    public BaseEngine.GraphID GraphID = BaseEngine.GraphID.Current();

    public ChList.Node Node { get { return _params as ChList.Node; } set { _params = value; } }
    /// <summary>
    /// A stored Node yields its ParentChannelTree, so a caller that stored a node still gets a
    /// tree.
    /// </summary>
    public ChList.ChannelTree ChannelTree { get { if (_params is ChList.Node) return (_params as ChList.Node).ParentChannelTree; return _params as ChList.ChannelTree; } set { _params = value; } }

    public Providers.TvSourceItem TvSourceItem { get { return _params as Providers.TvSourceItem; } set { _params = value; } }

    public bool BoolParam;

    public UicMenuItem ParentItem;

    public object TagForResultOrSecondParam;

    public MenuPanelInitParams()
    {
    }
    
    public MenuPanelInitParams(EMenuMode mm)
    {
      this.MenuMode = mm;
    }

    public MenuPanelInitParams(EMenuMode mm, ChList.Node node)
    {
      MenuMode = mm;
      Node = node;
    }

    public MenuPanelInitParams(Managers.AnimationManager.EEffect hm)
    {
      this.AnimationEffect = hm;
    }

    public MenuPanelInitParams(Providers.Provider prov)
    {
      this.Provider = prov;
    }

    public MenuPanelInitParams(Providers.Provider prov, ProvidersEngine.DialogResultAction ra)
    {
      this.Provider = prov;
      this.ResultAction = ra;
    }

    public CPC.Engines.SetChannelParams _SetChannelParams;

    public MenuPanelResult Result;

    /// <summary>
    /// Only Menu mode compares anything: two parameter sets match when both exist and carry the
    /// same MenuMode. Every other mode counts as the same whatever the parameters are.
    /// </summary>
    public static bool IsSame(ELeftPanelMode mode, MenuPanelInitParams p1, MenuPanelInitParams p2)
    {
      if (mode == ELeftPanelMode.Menu)
      {
        if (p1 == null  ||  p2 == null)
          return false;
        return p1.MenuMode == p2.MenuMode;
      }
      return true;
    }
  }

}
