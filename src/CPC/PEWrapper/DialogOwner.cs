/*
 * Adapts any owner object to the engine's MyDialogOwner type; the owner is only stored.
 */
using ProvidersEngine;

namespace CPC.PEWrapper
{
    public class DialogOwner : MyDialogOwner
    {
        object Owner; 
        public DialogOwner(object w)
        {
            Owner = w;
        }
    }
}
