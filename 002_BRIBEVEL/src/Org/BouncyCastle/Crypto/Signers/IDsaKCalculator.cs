using Org.BouncyCastle.Math;
using Org.BouncyCastle.Security;

namespace Org.BouncyCastle.Crypto.Signers
{
    /**
     * Interface define calculators of <code>K</code> values for DSA/ECDSA/GOST3410.
     */

    public interface IDsaKCalculator
    {
        /**
         * Return true if this calculator is deterministic,false otherwise.
         *
         * @return true if deterministic, false otherwise.
         */
        bool IsDeterministic { get; }

        /**
         * Non-deterministic initialiser.
         *
         * @param n       the order of the DSA group.
         * @param random  a source of randomness.
         */
        void Init(BigInteger n, SecureRandom random);

        /**
         * Deterministic initialiser.
         *
         * @param n        the order of the DSA group.
         * @param d        the DSA private value.
         * @param message  the message being signed.
         */
        void Init(BigInteger n, BigInteger d, byte[] message);

        /**
         * Return the next valid value of K.
         *
         * @return a K value.
         */
        BigInteger NextK();
    }
}
