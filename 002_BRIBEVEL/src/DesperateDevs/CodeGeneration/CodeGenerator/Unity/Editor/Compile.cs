/*
 * Declares an empty internal class named Compile.
 */
namespace DesperateDevs.CodeGeneration.CodeGenerator.Unity.Editor
{
    internal class Compile
    {
    }
}
