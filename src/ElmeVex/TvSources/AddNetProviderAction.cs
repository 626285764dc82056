/*
 * Adds a network provider for one device from the source tree's action list. The action is offered
 * only when no tree item is selected. Do opens the add-provider dialog through the action
 * manager's parent window and reloads the device list only when the dialog produced a provider.
 */
using System;
using System.Windows.Forms;
using BaseTypes;
using BaseEngine;
using Providers;
using Providers.Satellite;

namespace ElmeVex.TvSources
{
    class AddNetProviderAction : Action
    {
        Providers.Devices.DeviceInfoWrapper m_Device;

        public AddNetProviderAction(ActionManager f, Providers.Devices.DeviceInfoWrapper dev, bool div)
            : base(f)
        {
            m_Device = dev;
            IsDiv = div;
        }
        public override string GetCaption()
        {
            return "+" + m_Device.Name;
        }
        public override bool IsPossible(Providers.TvSourceItem tvsItemOrNull)
        {
            // A null item means nothing is selected, which is the only case this action applies
            // to.
            if (tvsItemOrNull != null) return false;
            return true;
        }
        public override bool Do()
        {
            Providers.ProvidersManager.MyProviderResultAction res = new Providers.ProvidersManager.MyProviderResultAction(null, null);
            Providers.ProvidersManager.ShowDialogForAddNewProvider(new ElmeVex.PEWrapper.DialogOwner(m_Form.ActionManager_GetParent()), m_Device, "", res);

            // The dialog reports its outcome through res. A non-null provider means one was
            // created.
            if (res._Provider != null)
            {
                m_Form.ActionManager_AplyDeviceList(false);
                return true;
            }
            return false;
        }
        public override void InitButton(Control control)
        {
            // The button is set up only once. Later calls keep the existing button and its left
            // alignment.
            if (m_Button != null) return;
            base.InitButton(control);
            m_Button.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
        }
    }
}
