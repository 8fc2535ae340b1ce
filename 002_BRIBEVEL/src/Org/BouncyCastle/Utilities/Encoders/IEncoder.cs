using System.IO;

namespace Org.BouncyCastle.Utilities.Encoders
{
    /**
     * encode and decode byte arrays (typically from binary to 7 or 8 bit form).
     */
    public interface IEncoder
    {
        /// <summary>
        /// Results go into outStream; the int return is separate from the data.
        /// </summary>
        int Encode(byte[] data, int off, int length, Stream outStream);
        int Decode(byte[] data, int off, int length, Stream outStream);
        int DecodeString(string data, Stream outStream);
    }
}
