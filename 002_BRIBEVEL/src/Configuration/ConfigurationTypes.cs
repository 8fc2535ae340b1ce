/*
 * Enums for input, error and trajectory display settings; where a Count member exists it equals
 * the number of real options before it.
 */
namespace Configuration
{
    public enum ErrorType
    {
        None = 0,
        PolarDisplacement = 1,
        Count = 2,
    }

    public enum GaussianErrorType
    {
        None = 0,
        Normal = 1,
        SwipeSpeed = 2,
    }

    public enum InputType
    {
        SwipeDirectPointing = 0,
        SwipeRegions = 1,
        SwipeTime = 2,
        Count = 3,
    }

    public enum TrajectoryVisualType
    {
        AfterSwipe = 0,
        Always = 1,
        Count = 2,
    }
}
