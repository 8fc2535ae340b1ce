/*
 * View controller set up with one message string.
 */
using UI;

public interface IShortLivedMessageViewController : IViewController
{
    void Setup(string message);
}
