using System.Collections.Generic;
using UIC.Actions;

namespace ElmeVex.Actions
{
    /// <summary>
    /// The UIC action list of the desktop: the UIC actions, then the CActionList actions whose
    /// save names the UIC list lacks (Play, Normal, ShowOSDMainMenu, CancelRecord...), so
    /// ExecuteByAlias from the toolbar and the forms reaches them; and the menu hotkeys of the
    /// desktop options dialog and the online manual. Set as ActionsManager._m
    /// before its Init.
    /// </summary>
    public class DesktopActionsManager : ActionsManager
    {
        protected override void InitList()
        {
            base.InitList();
            // this host has no UIC life cycle to close: Exit (menu, tray, alias) closes the main window as the desktop's Exit does
            Replace(EAction.Exit, CActionList._m.FindByAlias(ECommandStrings.Exit));
            // nor a guide panel: Guide (Service menu) opens the desktop's guide window
            Replace(EAction.Guide, CActionList._m.FindByAlias("EPG_Gui"));
            // nor a UIC OSD time window: playback First/Prev/Next/Last run the desktop's navigation actions
            foreach (EAction id in new[] { EAction.TimeShiftStart, EAction.TimeShiftLeft, EAction.TimeShiftRight, EAction.TimeShiftEnd })
            {
                BaseAction uic = FindByID(id);
                if (uic != null) Replace(id, CActionList._m.FindByAlias(uic.GetECommandString()));
            }
            foreach (CAction a in CActionList._m.m_Actions)
            {
                if (FindByAlias(a.GetSaveName()) == null)
                    _ActionsList.Add(new DesktopAction(a, WindowModeIDs.TryGetValue(a.GetSaveName(), out EAction id) ? id : EAction.None));
            }
            // the desktop's options dialog replaces the UIC options menu under the same key (Alt+O);
            // the online manual (F1) of the Help menu
            foreach (var hk in new UIC.Actions.MenuHotKeysActions.BaseMenuHotKeyAction[] {
                new Menu.SettingsMenu.OptionsMenuHotKeyAction(), new UIC.MenuModels.TopMenus.UicHelpMenu.OnlineHelpMenuHotKeyAction() })
                _MenuActionList[hk.Key] = hk;
            // and its TV sources, device options and CAM dialogs (Settings menu), the Edit menu's keys on the channel tree; Update EPG base (Service menu); Quick line (View menu)
            var hks = new List<UIC.Actions.MenuHotKeysActions.BaseMenuHotKeyAction> { new Menu.SettingsMenu.TVSourcesMenuHotKeyAction(),
                new Menu.SettingsMenu.CurrentDeviceOptionsHotKeyAction(), new Menu.SettingsMenu.CamMenuHotKeyAction(),
                new Code.Actions.HotKeyActions.UpdateAndScanGuideMenuHotKeyAction(), new Code.Actions.HotKeyActions.QuickLineMenuHotKeyAction() };
            hks.AddRange(Menu.EditMenuHotKeyActions.Create());
            foreach (var hk in hks)
                _MenuActionList[hk.Key] = hk;
        }

        /// <summary>The listed UIC action of this id runs the desktop action instead, keeping its keys and remote code.</summary>
        void Replace(EAction id, CAction a)
        {
            int i = _ActionsList.FindIndex(x => x.GetID() == id);
            if (i < 0) return;
            BaseAction uic = _ActionsList[i];
            _ActionsList[i] = new DesktopAction(a, id);
            _ActionsList[i].SimpleSetBindUserKey(uic.BindUserKey, uic.BindKey_OS, uic.RcKey);
        }

        // the desktop's window modes under the ids the View menu asks for
        static readonly Dictionary<string, EAction> WindowModeIDs = new Dictionary<string, EAction> {
            { "FullScreen", EAction.AppWindowFullScreen }, { "WindowMode", EAction.TvModeWindow } };

        /// <summary>
        /// A desktop action under the UIC interface; its keys stay in Controls.ini.
        /// </summary>
        class DesktopAction : BaseAction
        {
            readonly CAction m_Action;
            readonly EAction m_ID;

            public DesktopAction(CAction a, EAction id = EAction.None) { m_Action = a; m_ID = id; }
            public override EAction GetID() { return m_ID; }
            public override EActionType GetActionType() { return EActionType.None; }
            public override string GetECommandString() { return m_Action.GetSaveName(); }
            public override string GetCaption() { return m_Action.GetCaption(); }
            public override void Execute(ExecuteParam prm)
            {
                object r = m_Action.Execute(prm.String);
                prm.BoolResult = r is bool ? (bool)r : r != null;
            }
        }
    }
}
