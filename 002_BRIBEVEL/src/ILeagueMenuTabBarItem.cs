/*
 * League menu tab item: a named ITabBarItem that also supplies an icon Sprite.
 */
using UnityEngine;

public interface ILeagueMenuTabBarItem : ITabBarItem
{
    Sprite GetIcon();
}
