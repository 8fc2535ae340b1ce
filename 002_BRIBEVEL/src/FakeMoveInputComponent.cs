using Entitas;

[Input]
public class FakeMoveInputComponent : IComponent
{
    public int OwnerId;
}
