/*
 * Declares how a helper gets or sets an OSD window's action, refreshes it, and checks whether it
 * is visible.
 */
using CPC.Actions;

namespace ElmeVex
{
    public interface IOSDWindowPropertiresForHelper
    {
        BaseAction GetAction();
        void SetAction(BaseAction action);
        void UpdateInformation();
        bool IsVisible();
    }
}
