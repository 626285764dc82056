/*
 * Shows one check box per module from the platform API's full module list, with a divider between
 * neighbours, and writes the whole list back on apply. The constructor and UpdateSettingsOnUI each
 * fetch the list afresh, and ApplyOptions sends every check box's Info object to Module_Set.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using BaseEngine;
using CPC.Engines;
using CPC.Engines.ProgEngine;
using CPC.Engines.Settings;
using static CPC.Loc;
using static CPC.PlatformDepended;
using ChList;
using UIC.UIElementModels.CheckBox;

namespace UIC.DialogPanels.OptionsDlgPanels
{
    //модули
    class ModulesOptions : BaseDlgPanel
    {
        /// <summary>
        /// ApplyOptions sends back exactly these Info objects, so a module with no check box here
        /// is left out of Module_Set.
        /// </summary>
        List<ModuleCheckBox> _Items = new List<ModuleCheckBox>();

        public ModulesOptions(ContextParams cp)
            : base(cp)
        {
            int lv;
            List<ModuleInfo> lm = EnginePlatformApiCPCImp.g_DefaultEnginePlatformApi.Module_GetList(EModuleListType.ProgDvbModule_All, out lv);
            bool b = true;
            foreach (ModuleInfo mi in lm)
            {
                // b is true only on the first pass, so dividers go between items: three modules
                // give two dividers.
                if (!b) UIElementModels.UIElementModelsViewCreator.Factory.CreateDivLiveView(Creator.RootGroup);
                b = false;
                _Items.Add(new ModuleCheckBox(this, mi));
            }
        }

        public override string GetCaption()
        {
            return g.GetString("Modules");
        }

        public override void SwitchSimpleMode(bool simpl)
        {
        }

        public override void UpdateSettingsOnUI(AllSettings s)
        {
            int lv;
            List<ModuleInfo> lm = EnginePlatformApiCPCImp.g_DefaultEnginePlatformApi.Module_GetList(EModuleListType.ProgDvbModule_All, out lv);
            // Only the enabled flag is copied, matched by ID; listed modules with no check box,
            // and check boxes whose ID is no longer listed, are left as they are.
            foreach (ModuleInfo mi in lm)
            {
                foreach (ModuleCheckBox mcb in _Items)
                {
                    if (mcb.Info.ID == mi.ID)
                    {
                        mcb.Info.bEnabled = mi.bEnabled;
                        mcb.UpdateValue();
                        break;
                    }
                }
            }
        }

        //----------------------------------------- IOptions --------------------
        public override EApplyDialogResult ApplyOptions()
        {
            EApplyDialogResult ret = base.ApplyOptions();
            // Modules are written only when the base panel result is not below zero.
            if (ret >= 0)
            {
                List<ModuleInfo> NewList = new List<ModuleInfo>();
                foreach (ModuleCheckBox mcb in _Items)
                {
                    NewList.Add(mcb.Info);
                }
                EnginePlatformApiCPCImp.g_DefaultEnginePlatformApi.OsWrapper.Module_Set(EModuleListType.ProgDvbModule_All, NewList);
            };
            return ret;
        }
    }
}
