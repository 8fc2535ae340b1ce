/*
 * Extends ECEndomorphism with splitting a scalar k into an array of BigIntegers.
 */
using System;

namespace Org.BouncyCastle.Math.EC.Endo
{
    public interface GlvEndomorphism : ECEndomorphism
    {
        BigInteger[] DecomposeScalar(BigInteger k);
    }
}
