/*
 * Builds the scheduler page: a factory-made mode element, a login and password pair on Win32, Xbox
 * and UWP, and then add-time and new-version rows. Choosing mode index 1 enables login and
 * password, and any other index disables them.
 */
using CPC;
using CPC.Customization;

using UIC.UIElementModels;
using UIC.UIElementModels.CheckBox;
using UIC.UIElementModels.ComboBox;
using UIC.UIElementModels.NumberUpDownPanel;
using UIC.UIElementModels.TextBox;


namespace UIC.DialogPanels.OptionsDlgPanels
  {
  public class SchedulerOptions : BaseDlgPanel
    {
    UIElementBaseModel   _schMode;
    UIElementBaseModel   _schLogin;
    UIElementBaseModel   _schPassword;

    public SchedulerOptions(ContextParams cp)
      : base (cp)
      {
      var creator = cp.Creator;

      _schMode = UIElementModelsViewCreator.Factory.CreateMeldaTraElement(this, EMeldaTraElements.SchMode);

      if (GlobalCPC.CpcPlatform == GlobalCPC.ECpcPlatform.Win32 || GlobalCPC.CpcPlatform == GlobalCPC.ECpcPlatform.Xbox || GlobalCPC.CpcPlatform == GlobalCPC.ECpcPlatform.UWP)
        {
        _schLogin    = new SchedulerLogin(this);
        _schPassword = new SchedulerPassword(this);
        }

      if (_schMode != null)
        (_schMode as UIElementModels.ComboBox.BaseModel).OnChangeEvent += OnScheChange;

      // The divider is added only when rows already exist above it, so the page never starts with
      // a divider.
      if (creator.RootGroup.GetChildCount() > 0)
        UIElementModelsViewCreator.Factory.CreateDivLiveView(creator.RootGroup);

      new SchedulerAddTime(this);

      if (creator.RootGroup.GetChildCount() > 0)
        UIElementModelsViewCreator.Factory.CreateDivLiveView(creator.RootGroup);

      new NewAppVersion(this);
      }



      /// <summary>
      /// Runs only on combo changes, not at construction. The null-conditional calls cover
      /// platforms that have no login and password rows.
      /// </summary>
      void OnScheChange(int index, string value)
        {
        _schLogin   ?.SetEnabled(index == 1);
        _schPassword?.SetEnabled(index == 1);
        }


      public override string GetCaption() => CPC.Loc.g.GetString("Scheduler");

      bool _bSimpleMode = false;
      /// <summary>
      /// Only records the mode and refreshes the left menu page. No rows are hidden here.
      /// </summary>
      public override void SwitchSimpleMode(bool simple)
        {
        if (_bSimpleMode == simple)
          return;
        _bSimpleMode = simple;

        Creator.LeftMenuPageOwnerApi.ILeftMenuPageOwnerApi_UpdateAfterVisibleChange();
        }



      public override void UpdateSettingsOnUI(CPC.Engines.Settings.AllSettings s)
        {
        }
    }
  }
