using Org.BouncyCastle.Math;
using Org.BouncyCastle.Security;

namespace Org.BouncyCastle.Crypto
{
    /**
     * Interface describing a DSA (or similar) type signer.
     */

    public interface IDsa
    {
        /**
         * Return the name of the algorithm the signer implements.
         *
         * @return the name of the algorithm the signer implements.
         */
        string AlgorithmName
        {
            // Init must be called first, with forSigning true before GenerateSignature and false
            // before VerifySignature. GenerateSignature returns r at index 0 and s at index 1, the
            // same pair VerifySignature takes.
            get;
        }

        /**
         * initialise the DSA signer.
         *
         * @param forSigning
         *            true if the signer should be initialised for signing, false
         *            otherwise.
         * @param param
         *            the necessary DSA key parameters.
         */
        void Init(bool forSigning, ICipherParameters parameters);

        /**
         * sign the passed in message (usually the output of a hash function).
         *
         * @param message
         *            the message to be signed.
         * @return two big integers representing the r and s values respectively.
         */
        BigInteger[] GenerateSignature(byte[] message);

        /**
         * verify the message message against the signature values r and s.
         *
         * @param message
         *            the message that was supposed to have been signed.
         * @param r
         *            the r signature value.
         * @param s
         *            the s signature value.
         */

        bool VerifySignature(byte[] message, BigInteger r, BigInteger s);
    }
}
