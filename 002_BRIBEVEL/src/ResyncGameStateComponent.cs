/*
 * Empty component in the RemoteState context; only its presence matters.
 */
using Entitas;

[RemoteState]
public class ResyncGameStateComponent : IComponent {
}
