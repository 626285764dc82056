/*
 * Shows one checkbox per local-file-extension module from the engine's module list and writes
 * their enabled states back. The constructor builds the checkboxes from that list.
 * UpdateSettingsOnUI copies fresh enabled flags onto them by matching ID. ApplyOptions sends the
 * Info of every checkbox back through Module_Set.
 */
using System.Collections.Generic;

namespace UIC.DialogPanels.OptionsDlgPanels
{
    class ModulesOptions : BaseDlgPanel
    {
        List<UIElementModels.CheckBox.ModuleCheckBox> _Items = new List<UIElementModels.CheckBox.ModuleCheckBox>();

        public ModulesOptions(ContextParams cp)
            : base(cp)
        {
            BaseEngine.EModuleListType modtype = BaseEngine.EModuleListType.LocalFilesExtentions;
            int activeModId;
            var items = CPC.Engines.ProgEngine.EnginePlatformApiCPCImp.g_DefaultEnginePlatformApi.Module_GetList(modtype, out activeModId);

            bool first = true;
            foreach (var it in items)
            {
                // A divider goes between consecutive checkboxes but not before the first; an empty
                // list adds nothing.
                if (!first)
                {
                    UIC.UIElementModels.UIElementModelsViewCreator.Factory.CreateDivLiveView(this.Creator.RootGroup);
                }
                first = false;

                this._Items.Add(new UIElementModels.CheckBox.ModuleCheckBox(this,it));
            }
        }

        public override string GetCaption()
        {
            return CPC.Loc.g.GetString("Modules");
        }

        /// <summary>
        /// No elements change in simple mode.
        /// </summary>
        public override void SwitchSimpleMode(bool simpl)
        {

        }

        public override void UpdateSettingsOnUI(CPC.Engines.Settings.AllSettings s)
        {
            BaseEngine.EModuleListType modtype = BaseEngine.EModuleListType.LocalFilesExtentions;
            int activeModId;
            var items = CPC.Engines.ProgEngine.EnginePlatformApiCPCImp.g_DefaultEnginePlatformApi.Module_GetList(modtype, out activeModId);
            foreach (var item in items)
            {
                // Matching is by module ID. Modules without a checkbox are skipped, and only the
                // first matching checkbox is updated.
                foreach (var sitem in this._Items)
                {
                    if (sitem.Info.ID == item.ID)
                    {
                        sitem.Info.bEnabled = item.bEnabled;
                        sitem.UpdateValue();
                        break;
                    }
                }
            }
        }

        public override EApplyDialogResult ApplyOptions()
        {
            EApplyDialogResult ret = base.ApplyOptions();
            // Results ordered below NoChanged skip the write. NoChanged and above send the full
            // list, even when nothing was toggled.
            if (ret >= EApplyDialogResult.NoChanged)
            {
                List<BaseEngine.ModuleInfo> infos = new List<BaseEngine.ModuleInfo>();
                foreach (var it in this._Items)
                {
                    infos.Add(it.Info);   
                }

                CPC.Engines.ProgEngine.EnginePlatformApiCPCImp.g_DefaultEnginePlatformApi.OsWrapper.Module_Set(BaseEngine.EModuleListType.LocalFilesExtentions, infos);
            }

            return ret;
        }
    }
}
