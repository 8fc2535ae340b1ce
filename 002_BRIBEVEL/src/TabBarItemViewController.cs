/*
 * Base for a tab's controller. It returns itself as the UI.ViewController and holds the owning tab
 * bar and the focus flag, which TabBarViewController sets when adding and switching tabs.
 */
using UI;

public abstract class TabBarItemViewController<T>  : ViewControllerImplementation<T>, ITabBarItemViewController where T: View
{
    public TabBarItemViewController(T viewPrefab) : base(viewPrefab)
    {
    }
    
    public ITabBarViewController TabBarViewController { get; set; }
    public UI.ViewController ViewController()
    {
        return this;
    }

    public bool HasFocus { get; set; }

    // The tab's view, under the names its subclasses use.
    protected T view { get { return cwb; } }
    protected T TypedView { get { return cwb; } }
}
