/// <summary>
/// The tutorial hub's tabs by index, as its steps use them: the bag, play and rename steps point
/// the player to CLOSET, the upgrade step to HOME.
/// </summary>
public enum MetagameTabs
{
    HOME = 0,
    CLOSET = 1,
}
