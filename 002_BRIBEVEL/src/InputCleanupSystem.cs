/*
 * Each execution destroys every input entity except those flagged Waiting, which survive into
 * later executions.
 */
using Entitas;

public class InputCleanupSystem : IExecuteSystem
{
    private readonly InputContext _context;

    public InputCleanupSystem(InputContext context)
    {
        _context = context;
    }

    public void Execute()
    {
        // GetEntities returns an array snapshot, so destroying entities inside the loop is
        // allowed.
        var entities = _context.GetEntities();
        foreach (var e in entities)
        {
            if(!e.isWaiting)
            {
                e.Destroy();
            }
        }
    }
}
