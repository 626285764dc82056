/*
 * Declares one parameterless update method, ISkinUpdate_Update, for implementing views.
 */
namespace ElmeVex.CD.UICWrapper.UIElements.MyViews
{
    interface ISkinUpdate
    {
        void ISkinUpdate_Update();
    }
}
