/*
 * Lets callers restart the game and get the basic view-controller factory.
 */
namespace App
{
    public interface IAppDelegate
    {
        void RestartGame();
        BasicViewControllerFactory GetBasicVcFactory();
    }
}
