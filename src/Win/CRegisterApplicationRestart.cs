/*
 * Declares a class whose constructor takes no arguments and does nothing.
 */
namespace Win
{
    public class CRegisterApplicationRestart
    {
        public CRegisterApplicationRestart()
        {
        }
    }
}
