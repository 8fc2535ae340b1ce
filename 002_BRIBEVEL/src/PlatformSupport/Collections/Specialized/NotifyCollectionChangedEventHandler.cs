/*
 * Declares the handler signature for collection-change events, which receives the sender and the
 * event arguments.
 */
using System.Collections.Specialized;

namespace PlatformSupport.Collections.Specialized
{
    public delegate void NotifyCollectionChangedEventHandler(object sender, NotifyCollectionChangedEventArgs e);
}
