// Stand-in for the Maestro client library (Maestro, Maestro.Metagame, Maestro.Unity). The project
// names these namespaces (usings in the matchmaking, inventory and card files) and calls nothing
// in them; one empty type each gives each namespace its place. The client the match server calls
// is MaestroClient (MaestroClient.cs).
namespace Maestro
{
    public class MaestroRoom
    {
    }
}

namespace Maestro.Metagame
{
    public class MaestroMetagame
    {
    }
}

namespace Maestro.Unity
{
    public class MaestroBehaviour : UnityEngine.MonoBehaviour
    {
    }
}
