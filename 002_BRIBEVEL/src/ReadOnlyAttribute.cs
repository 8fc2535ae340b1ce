using UnityEngine;

/// <summary>
/// Marks a serialized field that the inspector shows but does not let be edited.
/// </summary>
public class ReadOnlyAttribute : PropertyAttribute
{
}
