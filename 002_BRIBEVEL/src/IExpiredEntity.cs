/// <summary>
/// Settable flag marking an entity as expired.
/// </summary>
public interface IExpiredEntity {
	bool isExpired { get; set; }
}
