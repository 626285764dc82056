/*
 * Base for panels shown in the left side area, giving every hook a no-op default so a panel
 * overrides only what it needs. Query methods default to false or null, which LeftSideManager
 * passes on as "not handled" or "no node". OnBackPressed turns the back key into a dialog button
 * and routes it to OnDialogButton.
 */
using System;
using UIC.Actions;
using UIC.DialogPanels;
using UIC.LeftSide;
using UIC.UIElementModels;

namespace UIC.AppWindows {
	public abstract class UicLeftSideUiFragment {
		public abstract string GetCaption();
		public virtual void OnSaveInstanceState( MyBundle state ) {
		}

		public virtual void OnUpdateOfParameter( DlgPanelInitParams imps ) {
        }

		public virtual void AfterAddView() {
		}
		
		public virtual void OnAfterShowAnimation() {
		}

		public virtual void OnBeforeDestroy() {
		}
		public virtual void OnDestroy() {
		}

		public virtual void ContainerOnDestroy() {
		}

		public virtual Boolean SendSimpleCommand( EUICSimpleCommands cmd, UICSimpleCommandsArgs args ) {
			return false;
		}

		/// <summary>
		/// Returning false leaves the button unhandled, so LeftSideManager.OnBackPressed returns
		/// false too.
		/// </summary>
		protected virtual Boolean OnDialogButton( ELeftSideDialogButton btn, Boolean isHardwareKey ) {
			return false;
		}

		/// <summary>
		/// An Unknow button means the back key: it maps to Cancel or Ok through IsCancelBackButton.
		/// Any explicit button reaches OnDialogButton as it is.
		/// </summary>
		public virtual Boolean OnBackPressed( ELeftSideDialogButton btn, Boolean isHardwareKey ) {
			if( btn == ELeftSideDialogButton.Unknow )
				btn = IsCancelBackButton() ? ELeftSideDialogButton.Cancel : ELeftSideDialogButton.Ok;

			return OnDialogButton( btn, isHardwareKey );
		}

		public virtual bool OnMenuButton( MenuEventParams menuEventParams, ref MenuListResult result ) {
			return false;
		}

		public virtual Boolean IsReserveThisKey ( MyKeycode key ) {
			return false;
		}

		/// <summary>
		/// The default of false makes the back key act as Ok; a panel returns true to make it act
		/// as Cancel.
		/// </summary>
		protected virtual Boolean IsCancelBackButton() {
			return false;
		}

		public virtual ChList.Node GetCurrentNodeIfChannelList() {
			return null;
		}

		public virtual void UpdateNodeIfChannelList( ChList.Node node ) {
		}
	}
}
