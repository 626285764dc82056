/*
 * Declares a one-method contract, IOSDPanelOwner_Close, that implementers must provide.
 */
namespace UIC.OSD
{
    public interface IOSDPanelOwner
    {
        void IOSDPanelOwner_Close();
    }
}
