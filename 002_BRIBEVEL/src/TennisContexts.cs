/*
 * Contexts subclass whose constructor sets the game context's time scale; the base constructor
 * runs first.
 */
using Entitas;

public class TennisContexts : Contexts
{
    public TennisContexts(float factor)
    {
        game.SetTimeScale(factor);
    }
}
