/// <summary>
/// Selects, initially selects or deselects a tab by index.
/// </summary>
public interface ITabBarSelector
{
    void SelectTab(int index);
    void SelectTabInitial(int index);
    void DeselectTab(int index);
}
