public partial class NetPositionTest {
    /// <summary>
    /// The field is private by default and is written with its TrajectoryMath prefix because this
    /// file has no static import.
    /// </summary>
    TrajectoryMath.WorldConstants constants;
}
