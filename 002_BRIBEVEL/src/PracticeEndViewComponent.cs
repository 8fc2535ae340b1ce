/*
 * Game-context reference to a PracticeEndView instance.
 */
using Entitas;

[Game]
public class PracticeEndViewComponent : IComponent
{
    public PracticeEndView View;
}
