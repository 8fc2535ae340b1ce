/*
 * Holds a referee message view; unlike most components here it has no context attribute.
 */
using Entitas;

public class RefereeMessageViewVisualComponent : IComponent
{
	public IRefereeMessageView refereeMessageView;
}
