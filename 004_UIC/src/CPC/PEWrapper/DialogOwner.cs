/*
 * Keeps the object passed in, which may be null, in a private field.
 */
namespace CPC.PEWrapper
{
    public class DialogOwner : ProvidersEngine.MyDialogOwner
    {
        object Owner;
        public DialogOwner(object w)
        {
            Owner = w;
        }
    }
}
