/*
 * RemoteState component carrying a single integer Id, with no index on it.
 */
using Entitas;

[RemoteState]
public class ResyncBallComponent : IComponent {
    public int Id;
}
