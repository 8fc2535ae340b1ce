/// <summary>
/// Settable flag marking an entity to be destroyed when expired.
/// </summary>
public interface IDestroyWhenExpiredEntity {
	bool isDestroyWhenExpired { get; set; }
}
