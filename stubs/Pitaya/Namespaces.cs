// Stand-in for the Pitaya client library (Pitaya): its model, serialization and JSON namespaces.
// The project names them (usings in the bot, input and module files) and calls nothing in them;
// one empty type each gives each namespace its place.
namespace Pitaya.Models
{
    public class PitayaResponse
    {
    }
}

namespace Pitaya.OfflineModels
{
    public class PitayaOfflineRequest
    {
    }
}

namespace Pitaya.Serialization
{
    public class PitayaSerializer
    {
    }
}

namespace Pitaya.Json
{
    public class PitayaJson
    {
    }
}
