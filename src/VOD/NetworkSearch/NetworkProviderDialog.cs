/*
 * Opens the basic settings dialog for a discovered DLNA server, SMB provider or SAT>IP device. For
 * DLNA and SAT>IP it first asks the matching creator class to prepare a provider type. It
 * registers that provider only when the creator reports it as newly created and the dialog's
 * result is true.
 */
using Providers;
using Providers.Devices;
using VOD.VodSources.VodSources.VodDLNA;
using VOD.VodSources.VodSources.VodSMB;

namespace VOD.NetworkSearch
{
  public static class NetworkProviderDialog
  {
    public static bool ShowDlna(string location, string controlUrl, string caption, ProvidersEngine.MyDialogOwner owner)
    {
      bool created;
      // A null provider type means nothing could be prepared, so no dialog is shown and the caller
      // gets false; created tells whether the type is new rather than already known.
      ProviderType providerType = DlnaProviderCreator.PrepareServerProvider(location, controlUrl, caption, out created);
      if (providerType == null)
        return false;

      var result = new ProvidersEngine.DialogResultActionWithResult();
      providerType.ShowBasicDialog(new ProviderType.ShowBasicDialogParams(owner, result));
      // An existing provider is never re-added, and a new one is kept only when the dialog's
      // result is true.
      if (created && result.Result)
        DlnaProviderCreator.AddServerProvider(providerType);
      // True means the dialog was shown, whatever the user chose in it.
      return true;
    }

    public static void ShowSmb(VodSmbProviderType providerType, ProvidersEngine.MyDialogOwner owner)
    {
      if (providerType == null)
        return;

      var result = new ProvidersEngine.DialogResultActionWithResult();
      providerType.ShowBasicDialog(new ProviderType.ShowBasicDialogParams(owner, result));
    }

    public static bool ShowSatIp(string location, string caption, string satIpCap, string satIpM3u, ProvidersEngine.MyDialogOwner owner)
    {
      bool created;
      SatIpProviderType providerType = SatIpProviderCreator.PrepareProvider(location, caption, satIpCap, satIpM3u, out created);
      if (providerType == null)
        return false;

      var result = new ProvidersEngine.DialogResultActionWithResult();
      providerType.ShowBasicDialog(new ProviderType.ShowBasicDialogParams(owner, result));
      // Same rule as for DLNA: only a newly prepared SAT>IP provider with a true dialog result is
      // committed.
      if (created && result.Result)
        SatIpProviderCreator.CommitProvider(providerType);
      return true;
    }
  }
}
