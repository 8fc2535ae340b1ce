/// <summary>
/// Stores the metagame client queue given at construction; SkipTutorial performs no action.
/// </summary>
public class MetagameCheatsClient {
    private MetagameClientQueue _queue;

    public MetagameCheatsClient(MetagameClientQueue queue) {
        _queue = queue;
    }

    public void SkipTutorial() {
    }
}
