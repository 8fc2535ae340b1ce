namespace BRIBEVEL.Core
{
    /// <summary>
    /// A saved tree of values that ISaveable objects write themselves into and read back from.
    /// </summary>
    public class SaveDocument
    {
        public SaveValue Root;
    }

    /// <summary>
    /// One value of a SaveDocument; an Object or Array value holds its children.
    /// </summary>
    public class SaveValue
    {
        public SaveValueType Type;
        public object Value;
    }
}
