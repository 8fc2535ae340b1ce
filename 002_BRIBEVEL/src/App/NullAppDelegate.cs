/*
 * Implements IAppDelegate with no behaviour: RestartGame does nothing and GetBasicVcFactory
 * returns null.
 */
namespace App
{
    using BRIBEVEL;

    public class NullAppDelegate : IAppDelegate
    {
        public void RestartGame()
        {
            
        }

        public BasicViewControllerFactory GetBasicVcFactory()
        {
            return null;
        }
    }
}
