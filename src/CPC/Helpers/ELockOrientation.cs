/*
 * Orientation lock choices: None, or a lock to Portrait or Landscape.
 */
namespace CPC.Helpers
{
    public enum ELockOrientation
    {
        None,
        Portrait,
        Landscape,
    }
}
