/// <summary>
/// Settable flag marking an entity as clockable.
/// </summary>
public interface IClockableEntity {
	bool isClockable { get; set; }
}
