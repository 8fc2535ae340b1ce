/*
 * RemoteState component whose RecipientId is indexed for lookup of entities by recipient.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;

[RemoteState]
public class ResyncRecipientComponent : IComponent {
    [EntityIndex] public int RecipientId;
}
