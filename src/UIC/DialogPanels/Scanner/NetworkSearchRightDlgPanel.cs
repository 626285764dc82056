/*
 * Shows the results of a network search on the right side and turns a chosen result into a new
 * media source. The left search panel drives it only through SendSimpleCommand: UpdateResult
 * rebuilds the whole list from the items passed in, and UpdateStatusLine sets the single status
 * label. Clicking an item dispatches by kind. DLNA and SAT>IP servers open a provider dialog
 * directly. SMB hosts go through a credentials popup, then a background share listing, then a
 * share-selection popup whose OnAdd callback creates one provider per chosen share.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using CPC;
using CPC.PlatformDepended;
using UIC.AppWindows;
using UIC.LeftSide;
using UIC.MenuModels;
using UIC.PopupDialogs;
using UIC.UIElementModels;
using VOD.NetworkSearch;
using VOD.VodSources.VodSources.VodSMB;

namespace UIC.DialogPanels.Scanner;

public class NetworkSearchRightDlgPanel : BaseDlgPanel
{
    private LabelModel _StatusLabel;
    private string _StatusText;

    public NetworkSearchRightDlgPanel(ContextParams cp, DlgPanelInitParams imps) : base(cp)
    {
        _StatusText = Loc.g.GetString("Network_State_Analysing");
        _StatusLabel = new LabelModel(this, Creator.RootGroup, _StatusText, false,
            false, false);
        _StatusLabel.SetMargin(Dimentions.LeftRightBorder, Dimentions.VerticalGroupsDiv, Dimentions.LeftRightBorder,
            Dimentions.VerticalGroupsDiv);
    }

    public override void AfterCreateLeftPanel()
    {
    }

    public override string GetCaption()
    {
        return null;
    }

    public override bool SendSimpleCommand(EUICSimpleCommands cmd, UICSimpleCommandsArgs args)
    {
        switch (cmd)
        {
            case EUICSimpleCommands.UpdateResult:
            {
                // Arguments of another type are ignored, but the command still counts as handled.
                if (args is UICScannerCommandsArgs scannerArgs)
                {
                    RebuildRightPanel(scannerArgs.Items, scannerArgs.IsSearching);
                }

                return true;
            }
            case EUICSimpleCommands.UpdateStatusLine:
            {
                if (args is UICStatusLineCommandsArgs statusArgs)
                {
                    // A non-empty ErrorText wins. Otherwise IsSearching picks between the
                    // searching and the finished text.
                    if (string.IsNullOrEmpty(statusArgs.ErrorText))
                    {
                        _StatusText = statusArgs.IsSearching
                            ? Loc.g.GetString("NetworkSearch_Searching")
                            : Loc.g.GetString("Scanner_Finished");
                    }
                    else
                    {
                        _StatusText = statusArgs.ErrorText;
                    }

                    _StatusLabel.SetText(_StatusText);
                }

                return true;
            }
            default:
                // Any other command goes to the base panel.
                return base.SendSimpleCommand(cmd, args);
        }
    }

    private void RebuildRightPanel(IReadOnlyList<NetworkResourceItem> items, bool isSearching)
    {
        var group = Creator.RootGroup;
        // Everything is rebuilt on each update, so menu indexes restart at 0 and the list mirrors
        // the latest items passed in.
        Creator.RootGroup.ClearChilds();
        _StatusLabel = new LabelModel(this, group, _StatusText, false, false, false);
        _StatusLabel.SetMargin(Dimentions.LeftRightBorder, Dimentions.VerticalGroupsDiv, Dimentions.LeftRightBorder,
            Dimentions.VerticalGroupsDiv);
        new LabelModel(this, group, Loc.g.GetString("NetworkSearch_Resources"), true, false, false);
        // A null or empty list shows one line, either still searching or nothing found, depending
        // on isSearching.
        if (items == null || items.Count == 0)
        {
            new LabelModel(this, group,
                isSearching ? Loc.g.GetString("NetworkSearch_SearchingShort") : Loc.g.GetString("NetworkSearch_NoResources"),
                false, false, false);
            return;
        }

        NetworkResourceKind? lastKind = null;
        var index = 0;
        foreach (var item in items)
        {
            // A kind header and divider are added whenever the kind differs from the previous
            // item, so grouping depends on the items' order. For example, Dlna, Dlna, Smb, Dlna
            // produces three headers, two of them DLNA.
            if (lastKind == null || lastKind.Value != item.Kind)
            {
                lastKind = item.Kind;
                var headerLabel = new LabelModel(this, group, GetKindCaption(item.Kind), false, false, false);
                new DivLineModel(this, group);
                headerLabel.SetMargin(0, Dimentions.VerticalDivForButtons / 1.7, 0, 0);
            }

            // Each foreach iteration has its own item variable, so each click delegate keeps its
            // own resource.
            var menuItem = new UicMenuItem(OwnerAppWindow, BuildItemText(item), delegate { OnResourceClick(item); });
            new MenuItemModel(this, index++, menuItem, -1, group);
        }
    }

    private void OnResourceClick(NetworkResourceItem resource)
    {
        // Each supported kind first removes the last menu-history entry, then opens its dialog.
        // Any other kind does nothing.
        if (resource.Kind == NetworkResourceKind.Dlna)
        {
            OwnerAppWindow.MenuHistory.RemoveLastItemInStack();
            AddDlnaServer(resource);
            return;
        }

        if (resource.Kind == NetworkResourceKind.SatIp)
        {
            OwnerAppWindow.MenuHistory.RemoveLastItemInStack();
            AddSatIpServer(resource);
            return;
        }

        if (resource.Kind == NetworkResourceKind.Smb)
        {
            OwnerAppWindow.MenuHistory.RemoveLastItemInStack();
            ShowSmbCredentials(resource);
        }
    }

    private void ShowSmbCredentials(NetworkResourceItem resource)
    {
        var server = GetSmbServer(resource);
        // No dialog opens when no server name can be derived.
        if (string.IsNullOrEmpty(server))
        {
            return;
        }

        var info = new SmbCredentialsDlgPanel.Params();
        info.Server = server;
        info.Login = string.Empty;
        info.Password = string.Empty;
        // Login and password start empty. The credentials dialog returns the entered values
        // through OnOk, which starts the share listing.
        info.OnOk = delegate(string login, string password) { OpenSmbShares(server, login, password); };
        var dlgInit = new DlgPanelInitParams();
        dlgInit.ObjectParam = info;
        dlgInit.OwnerAppWindowForPpopup = OwnerAppWindow;
        OwnerAppWindow.RaisePopupDlgPanel(ELeftSideMode.SmbCredentials, dlgInit);
    }

    /// <summary>
    /// Lists shares off the UI thread. A thrown exception becomes an empty list with the exception
    /// message as the status, so the share popup still opens and shows why the list is empty.
    /// </summary>
    private async void OpenSmbShares(string server, string login, string password)
    {
        string status = null;
        OwnerAppWindow.MouseManager.SetWaitingCursor(true);
        List<SmbDiscoveredShare> shares;
        try
        {
            // Because status is a captured local, ListShares can write its status text through ref
            // from the background task, and that text is read after the await.
            shares = await Task.Run(() => SmbDiscovery.ListShares(server, login, password, ref status));
        }
        catch (Exception ex)
        {
            shares = null;
            status = ex.Message;
        }

        if (shares == null)
        {
            shares = new List<SmbDiscoveredShare>();
        }

        // The last menu-history entry is removed before the shares popup is raised, as in
        // OnResourceClick.
        OwnerAppWindow.MenuHistory.RemoveLastItemInStack();
        var info = new SmbSharesDlgPanel.Params();
        info.Server = server;
        info.Login = login;
        info.Password = password;
        info.Status = status;
        info.Shares = shares;
        info.OnAdd = delegate(IList<SmbDiscoveredShare> selected) { AddSmbProviders(server, login, password, selected); };
        var dlgInit = new DlgPanelInitParams();
        dlgInit.ObjectParam = info;
        dlgInit.OwnerAppWindowForPpopup = OwnerAppWindow;
        // The waiting cursor set at the start is cleared just before the popup appears.
        OwnerAppWindow.MouseManager.SetWaitingCursor(false);
        OwnerAppWindow.RaisePopupDlgPanel(ELeftSideMode.SmbShares, dlgInit);
    }

    private void AddSmbProviders(string server, string login, string password, IList<SmbDiscoveredShare> shares)
    {
        var providers = new List<VodSmbProviderType>();
        foreach (var share in shares)
        {
            // The caption is the share name with the server in parentheses; for example, share
            // Movies on server nas gives "Movies (nas)".
            var caption = share.Name + " (" + server + ")";
            var provider = SmbProviderCreator.AddShareProvider(server, share.Name, login, password, caption);
            // Shares for which no provider was created are skipped and not counted.
            if (provider != null)
            {
                providers.Add(provider);
            }
        }

        // If exactly one provider was created, its settings dialog opens on the UI thread.
        // Otherwise a message shows the count or the failure text, so an empty selection ends in
        // the failure message.
        if (providers.Count == 1)
        {
            var providerType = providers[0];
            OwnerAppWindow.MenuHistory.RemoveLastItemInStack();
            Sync.UIRunAsync(delegate
            {
                NetworkProviderDialog.ShowSmb(providerType, new CPC.PEWrapper.DialogOwner(null));
            });
            return;
        }

        ShowMessage(providers.Count > 0
            ? string.Format(Loc.g.GetString("NetworkSearch_SmbAdded"), providers.Count)
            : Loc.g.GetString("NetworkSearch_SmbAddFailed"));
    }

    private void AddSatIpServer(NetworkResourceItem resource)
    {
        // A null, empty or whitespace caption falls back to the address as the display name.
        var name = string.IsNullOrWhiteSpace(resource.Caption) ? resource.Address : resource.Caption;
        NetworkProviderDialog.ShowSatIp(resource.Address, name, resource.SatIpCap, resource.SatIpM3u,
            new CPC.PEWrapper.DialogOwner(null));
    }

    private void AddDlnaServer(NetworkResourceItem resource)
    {
        var name = string.IsNullOrWhiteSpace(resource.Caption) ? resource.Address : resource.Caption;
        // Same name fallback as for SAT>IP; DLNA also passes the control URL.
        NetworkProviderDialog.ShowDlna(resource.Address, resource.ControlUrl, name, new CPC.PEWrapper.DialogOwner(null));
    }

    private static string GetSmbServer(NetworkResourceItem item)
    {
        // The server name comes from the trimmed HostName first, then from Key after a
        // case-insensitive "smb:" prefix, then from Address up to its first colon.
        if (!string.IsNullOrWhiteSpace(item.HostName))
        {
            return item.HostName.Trim();
        }

        if (!string.IsNullOrEmpty(item.Key) && item.Key.StartsWith("smb:", StringComparison.OrdinalIgnoreCase))
        {
            // For example, SMB:nas gives nas; the rest of the key is not trimmed.
            return item.Key.Substring("smb:".Length);
        }

        var address = item.Address ?? string.Empty;
        var colon = address.IndexOf(':');
        if (colon <= 0)
        {
            return address;
        }

        return address.Substring(0, colon);
    }

    private void ShowMessage(string text)
    {
        ShowMessage(Loc.g.GetString("NetworkSearch_Title"), text);
    }

    private void ShowMessage(string title, string text)
    {
        MessageBox.ShowMessageBox(title, text, null, OwnerAppWindow);
    }

    private static string BuildItemText(NetworkResourceItem item)
    {
        // The display text is the caption, or the address when the caption is empty. The host is
        // appended in parentheses only when the text does not already contain the address.
        var value = !string.IsNullOrEmpty(item.Caption) ? item.Caption : (item.Address ?? string.Empty);
        if (!string.IsNullOrEmpty(item.Address) && value.IndexOf(item.Address, StringComparison.OrdinalIgnoreCase) < 0)
        {
            if (Uri.TryCreate(item.Address, UriKind.Absolute, out var uri))
            {
                value += " (" + uri.Host + ")";
            }
            else
            {
                value += " (" + item.Address + ")";
            }
        }

        return value;
    }

    private static string GetKindCaption(NetworkResourceKind kind)
    {
        switch (kind)
        {
            case NetworkResourceKind.Smb:
                return "SMB";
            case NetworkResourceKind.Dlna:
                return "DLNA";
            case NetworkResourceKind.SatIp:
                return "SAT>IP";
        }

        // Kinds not listed get an empty header label.
        return string.Empty;
    }

    /// <summary>
    /// Carries a copied item list and whether the search is still running, for UpdateResult.
    /// </summary>
    public class UICScannerCommandsArgs : UICSimpleCommandsArgs
    {
        public IReadOnlyList<NetworkResourceItem> Items;
        public bool IsSearching;
    }

    /// <summary>
    /// Used for UpdateStatusLine. An empty ErrorText means the searching or finished text is shown.
    /// </summary>
    public class UICStatusLineCommandsArgs : UICSimpleCommandsArgs
    {
        public string ErrorText;
        public bool IsSearching;
    }
}
