namespace BRIBEVEL.Core
{
    /// <summary>
    /// The keys an IBinarizable object writes and reads back; nothing in the project is binarized
    /// yet, so it holds none.
    /// </summary>
    public class KeyStore
    {
    }
}
