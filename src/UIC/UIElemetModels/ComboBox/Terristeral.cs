/*
 * Reuses the Cable combo box for terrestrial tuning, overriding only its tuner type, value name
 * and localized caption.
 */
using BaseTypes;
using CPC;
using Providers.Satellite;
using UIC.LeftMenuPages;
using UIC.LeftMenuPages.AddMenu;
using UIC.UIElemetModels.VirtText;

namespace UIC.UIElemetModels.ComboBox
{
  class Terristeral : Cable
  {
    /// <summary>
    /// Passes every argument unchanged to Cable and adds no state of its own.
    /// </summary>
    public Terristeral(LeftMenuPageModelContext context, CTransponderListID trID, IGroup group) :
      base(context, trID, group) { }

    protected override ETunerTypes GetTunerType() => ETunerTypes.ENUM_TUNER_TER;

    protected override string GetValueName() => "Options_Ter";

    protected override string GetCaption() => CPC.Loc.g.GetString("Terristeral");
  }
}
