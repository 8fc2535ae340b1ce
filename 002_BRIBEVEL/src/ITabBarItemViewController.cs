/*
 * Tab item controller with a settable owning tab bar, its ViewController and a focus flag.
 */
using UI;

public interface ITabBarItemViewController
{
    ITabBarViewController TabBarViewController { get; set; }
    ViewController ViewController();
    bool HasFocus { get; set; }
}
