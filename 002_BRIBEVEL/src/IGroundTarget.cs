/// <summary>
/// Scoring target on the court that lights up and is worth a number of points.
/// </summary>
public interface IGroundTarget
{
    int GetPoints();

    void LightUp();

    void LightDown();
}
