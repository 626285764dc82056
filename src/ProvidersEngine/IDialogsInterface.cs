/*
 * Lists the dialogs the providers code asks the UI for. The satellite objects call the LNB,
 * positioner and switch dialogs, passing their owner and a result action through which the UI
 * reports how the dialog closed.
 */
namespace ProvidersEngine
{
	/// <summary>The dialogs the TV-source engine asks the UI to show.</summary>
	public interface IDialogsInterface
	{
		void ProviderPropertiesDlg(ProviderPropertiesDlgParams p);
		void AskParentPasswordDlgIfNeed(Providers.ProviderType.ShowBasicDialogParams prms);
		void LnbSettingDlg(MyDialogOwner owner, Providers.Satellite.Objects.Lnb lnb, DialogResultAction resultAction);
		void DiseqPositionerDlg(MyDialogOwner owner, Providers.Satellite.Objects.Positioner obj, DialogResultAction resultAction);
		void SwitchSettingsDlg(MyDialogOwner owner, Providers.Satellite.Objects.Switch sw, DialogResultAction resultAction);
	}
}
