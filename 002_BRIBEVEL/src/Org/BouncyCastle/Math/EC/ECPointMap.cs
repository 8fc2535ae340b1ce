/*
 * Maps one elliptic-curve point to another elliptic-curve point.
 */
namespace Org.BouncyCastle.Math.EC
{
    public interface ECPointMap
    {
        ECPoint Map(ECPoint p);
    }
}
