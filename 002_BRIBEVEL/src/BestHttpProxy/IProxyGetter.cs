/*
 * Exposes a proxy's host name and port number.
 */
namespace BestHttpProxy
{
    public interface IProxyGetter
    {
        string Name { get; }
        int Port { get; }
    }
}
