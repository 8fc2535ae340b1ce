/// <summary>
/// Formats a float attribute value as its display string.
/// </summary>
public interface IAttributeDisplayer {
    string GetDisplayFormatted(float value);
}
