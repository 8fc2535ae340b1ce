namespace PlatformSupport.Collections.Specialized
{
    /// <summary>
    /// Same shape as the .NET interface of the same name.
    /// </summary>
    public interface INotifyCollectionChanged
    {
        /// <summary>
        /// Occurs when the collection changes.
        /// </summary>
        event NotifyCollectionChangedEventHandler CollectionChanged;
    }
}
