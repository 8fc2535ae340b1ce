/*
 * Crypto interfaces for key pair generation, key agreement that yields a BigInteger, and
 * collecting a block result.
 */
using Org.BouncyCastle.Math;

namespace Org.BouncyCastle.Crypto
{
    public interface IAsymmetricCipherKeyPairGenerator
    {
        void Init(KeyGenerationParameters parameters);
        AsymmetricCipherKeyPair GenerateKeyPair();
    }

    public interface IBasicAgreement
    {
        void Init(ICipherParameters parameters);
        int GetFieldSize();
        BigInteger CalculateAgreement(ICipherParameters pubKey);
    }

    public interface IBlockResult
    {
        byte[] Collect();
        /// <summary>
        /// Writes into a caller-supplied buffer at offset and returns an int, instead of returning
        /// the array.
        /// </summary>
        int Collect(byte[] destination, int offset);
    }
}
