/*
 * Defines a contract for writing an object to binary and reading it back, with a KeyStore passed
 * to both calls.
 */
using System.IO;

namespace BRIBEVEL.Core {
    public interface IBinarizable {
        void WriteBinary(BinaryWriter writer, KeyStore keyStore);
        void ReadBinary(BinaryReader reader, KeyStore keyStore);
    }
}
