/*
 * Declares a contract that hands implementers a parent Grid, with a separate reset.
 */
using Xamarin.Forms;

namespace PriroRel.VideoPanels.EPG
{
    public interface ITvPosition
    {
        void ITvPosition_Set(Grid parent);
        void ITvPosition_Reset();
    }
}
