/*
 * Waits for one key or remote-control key and binds it to the BindKeyItemModel passed in the init
 * params. Both global hooks are live from construction until the first key is accepted or the
 * panel is destroyed. Accepting a key closes the owner popup, hands the key to the model and calls
 * UIAfterApplyKey, all on the UI thread. The Cancel button is captioned Clear and clears the
 * binding.
 */
using UIC.UIElementModels;
using NoPCL;
using CPC.Loc;
using UIC.Actions;
using ExchangeHub;

namespace UIC.DialogPanels.OtherDlgPanels
{
    class LearnKeyDlgPanel : BaseDlgPanel
	{
        /// <summary>
        /// Target passed as ObjectParam; it receives the learned key or the clear request.
        /// </summary>
        protected BindKeyItemModel _BindKeyItemModel;
        LabelModel _Text;
        DlgPanelInitParams _Params;

        public LearnKeyDlgPanel(ContextParams p, DlgPanelInitParams pip) : base(p)
        {
            _BindKeyItemModel = pip.ObjectParam as BindKeyItemModel;
            _Params = pip;

            _Text = new LabelModel(this, Creator.RootGroup, g.GetString("Press a key"), true, true, false);
			
			// Global hooks are attached here and removed in ClearEvents once a key is taken or the
			// dialog is closed, so each event binds at most one key.
			ActionsManager.GlobalKeyHookEvent += GlobalKeyHookEventProc;
			ActionsManager.GlobalRcKeyHookEvent += GlobalRcKeyHookEventProc;
        }

        public override string GetCancelCaption()
        {
            return g.GetString("Button_Clear");
        }

        public override string GetCaption()
        {
            return g.GetString("Wait for an Event");
        }
		
		protected void ClearEvents()
		{
			ActionsManager.GlobalKeyHookEvent -= GlobalKeyHookEventProc;
			ActionsManager.GlobalRcKeyHookEvent -= GlobalRcKeyHookEventProc;
		}

        /// <summary>
        /// Every remote-control key is accepted at once. The hooks are removed first, so later keys
        /// arriving before the UI work runs are not bound again.
        /// </summary>
        bool GlobalRcKeyHookEventProc(string rckey)
        {
			ClearEvents();
			CPC.PlatformDepended.Sync.UIRunAsync(()=> {
				if (_Params.PopupDoCloseOnwer2 != null)
					_Params.PopupDoCloseOnwer2();
				_BindKeyItemModel.OnLearnRcKey(rckey);
                UIAfterApplyKey();
            });
            
            return true;
        }
		
        /// <summary>
        /// Hook for subclasses; runs on the UI thread right after the model has taken the key.
        /// </summary>
        protected virtual void UIAfterApplyKey()
        { }

        public override void BeforeDestroy()
        {
            ClearEvents();
            base.BeforeDestroy();
        }

        /// <summary>
        /// System keys (no NOT_SYSKEY bit) return false. For actions that are not cursor actions,
        /// arrows, OK, PreviewOK and Back also return false and are not bound. Key-up events return
        /// true without binding; only key-down binds.
        /// </summary>
        bool GlobalKeyHookEventProc(MyKeycode key, bool isDown)
        {
            //Не обращаем внимание на системные клавиши
            bool bInternalKeys = (key & MyKeycode.NOT_SYSKEY) == 0;
            if (bInternalKeys) 
                return (false);

            //Подавляем по всем стрелкам если не курсорное действие
            if ((_BindKeyItemModel._Action.GetActionType() != EActionType.Cursor) && (MyKeycodes.IsArrowKey2(key) || MyKeycodes.IsOKKey(key) || key == MyKeycode.PreviewOK || MyKeycodes.IsBackKey(key)))
                return (false);
			
			if (isDown)
			{
				ClearEvents();
				CPC.PlatformDepended.Sync.UIRunAsync(()=> {
					if (_Params.PopupDoCloseOnwer2 != null)
						_Params.PopupDoCloseOnwer2();
					_BindKeyItemModel.OnLearnKey(key);
                    UIAfterApplyKey();
                });
			}

            return true;
        }

        public override bool OnCancel()
        {
            // The binding is cleared only when the owner-close callback exists; OnCancel returns
            // true either way.
            if (_Params.PopupDoCloseOnwer2 != null)
                _BindKeyItemModel.OnClear();

            return true;            
        }
    }
}
