/*
 * Lists the kinds of value a save can hold, and defines a contract for saving to a SaveValue and
 * loading from one within a SaveDocument.
 */
namespace BRIBEVEL.Core {
    public enum SaveValueType {
        Invalid,
        Object,
        Array,
        String,
        Number,
        Bool
    }

    public interface ISaveable {
        SaveValue Save(SaveDocument document);

        void Load(SaveValue saveValue, SaveDocument document);
    }
}
