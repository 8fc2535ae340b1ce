/// <summary>
/// Entity with a settable isLandInbounds flag, read and written directly.
/// </summary>
public interface ILandInboundsEntity {

    bool isLandInbounds { get; set; }
}
