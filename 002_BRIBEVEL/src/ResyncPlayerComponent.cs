/*
 * RemoteState component carrying a single integer Id, with no index on it.
 */
using Entitas;

[RemoteState]
public class ResyncPlayerComponent : IComponent {
    public int Id;
}
