/*
 * Exposes an endomorphism's point map and whether that map can be applied efficiently.
 */
namespace Org.BouncyCastle.Math.EC.Endo
{
    public interface ECEndomorphism
    {
        ECPointMap PointMap { get; }
        bool HasEfficientPointMap { get; }
    }
}
