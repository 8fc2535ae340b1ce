/// <summary>
/// Tab bar item that exposes only its display name.
/// </summary>
public interface ITabBarItem
{
    string GetName();
}
