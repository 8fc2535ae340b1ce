/// <summary>
/// Ground target with a points value, position, local scale and light toggles.
/// </summary>
public interface IGroundTarget
{
    int GetPoints();

    UnityEngine.Vector3 GetPosition();

    UnityEngine.Vector3 GetLocalScale();

    void LightUp();

    void LightDown();
}
