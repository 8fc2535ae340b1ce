namespace Org.BouncyCastle.Math.EC.Multiplier
{
    /// <summary>
    /// Any method may be used, but the result must equal p added to itself k times.
    /// </summary>
    public interface ECMultiplier
    {
        /**
         * Multiplies the ECPoint <code>p</code> by <code>k</code>, i.e.
         * <code>p</code> is added <code>k</code> times to itself.
         * @param p The ECPoint to be multiplied.
         * @param k The factor by which <code>p</code> is multiplied.
         * @return <code>p</code> multiplied by <code>k</code>.
         */
        ECPoint Multiply(ECPoint p, BigInteger k);
    }
}
