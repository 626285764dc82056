/*
 * Lists every action with a key binding row, starting a new group with a divider each time the
 * action type changes. When one row takes a key or remote code, `ClearForConflicts` removes that
 * binding from all other rows. OK applies and saves the bindings, and Cancel reloads the backup.
 */
using CPC;
using System.Collections.Generic;
using UIC.Actions;
using UIC.UIElementModels;
using UIC.UIElementModels.CheckBox;
using UIC.UIElementModels.ComboBox;
using UIC.UIElementModels.NumberUpDownPanel;

namespace UIC.DialogPanels.OptionsDlgPanels
{
    public class BindPageOptions : BaseDlgPanel, IBindKeyItemModelOwner
    {
        #region LA 
        List<BindKeyItemModel> _Panels;
        #endregion

        public BindPageOptions(ContextParams cp) : base(cp)
        {
            _Panels = new List<BindKeyItemModel>();
            List<BaseAction> actionsList = ActionsManager._m.ActionsList;
            // The actions list must not be empty, because reading element 0 of an empty list
            // throws.
            EActionType lastGroup = actionsList[0].GetActionType();
            
            foreach (BaseAction ac in actionsList)
            {
                // Dividers come only where the type changes: types A, A, B, A give one divider
                // before B and another before the last A.
                if (ac.GetActionType() != lastGroup)
                {
                    lastGroup = ac.GetActionType();
                    UIElementModelsViewCreator.Factory.CreateDivLiveView(Creator.RootGroup);
                }
                BindKeyItemModel ip = new BindKeyItemModel(this, Creator.RootGroup, ac, this);
                _Panels.Add(ip);
            }
        }
        public override EResult DoSelfOK(bool isHardwareKey)
        {
            ApplyOptions();
            ActionsManager._m.Save();
            return EResult.Normal;
        }
        public override string GetCaption()
        {
            return Loc.g.GetString("Options_Bind_Keys");
        }
        /// <summary>
        /// Returning false here comes after the backup has been restored in the actions manager.
        /// </summary>
        public override bool OnCancel()
        {
            ActionsManager._m.LoadBackup();
            return false;
        }
        /// <summary>
        /// Skips the row of the action being bound. A key other than Unknown is cleared from both
        /// the OS and user slots of every other row; for example, giving F5 to one action clears F5
        /// from another row's user slot. An empty remote code clears nothing.
        /// </summary>
        public void ClearForConflicts(BaseAction ac, MyKeycode key, string rc)
        {
            foreach (BindKeyItemModel itemPanel in _Panels)
            {
                if (itemPanel._Action == ac)
                    continue;
                if (key != MyKeycode.Unknown)
                {
                    if (itemPanel._OsKey == key)
                    {
                        itemPanel._OsKey = MyKeycode.Unknown;
                        itemPanel.UpdateValuesInView();
                    }
                    if (itemPanel._UserKey == key)
                    {
                        itemPanel._UserKey = MyKeycode.Unknown;
                        itemPanel.UpdateValuesInView();
                    }
                }
                if (!string.IsNullOrEmpty(rc) && itemPanel._RcKey == rc)
                {
                    itemPanel._RcKey = "";
                    itemPanel.UpdateValuesInView();
                }
            }
        }
    }
}
