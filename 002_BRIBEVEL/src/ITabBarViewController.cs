/*
 * Tab bar controller that holds item controllers, shows one by index, normally or initially, and
 * reports the shown index.
 */
using System.Collections.Generic;
using UI;

public interface ITabBarViewController
{
    ViewController ViewController();
    void AddViewController(ITabBarItemViewController viewController);
    void Show(int index);
    void ShowInitial(int index);
    int ShownIndex { get; }
    IList<ITabBarItemViewController> GetViewControllers();
}
