namespace BRIBEVEL.Core
{
    /// <summary>
    /// A saved tree that ISaveable objects write themselves into and read back from; nothing in
    /// the project saves itself yet, so it holds nothing.
    /// </summary>
    public class SaveDocument
    {
    }

    /// <summary>
    /// One value of a SaveDocument, of a SaveValueType.
    /// </summary>
    public class SaveValue
    {
    }
}
