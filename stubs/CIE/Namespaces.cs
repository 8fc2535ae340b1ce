// Stand-in for the CIE client libraries (CIE.Metagame.Client, CIE.MyPortal.Client). The project
// names their namespaces (usings in the App delegates) and calls nothing in them; one empty type
// each gives each namespace its place.
namespace CIE.Metagame.Client
{
    public class MetagameServiceClient
    {
    }
}

namespace CIE.MyPortal.Client
{
    public class MyPortalClient
    {
    }
}
