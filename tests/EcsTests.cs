/*
 * Runs the project's contexts and systems directly, calling Execute by hand with no player loop,
 * so each test decides exactly when a system runs. Entities are built with the generated Add
 * methods, and the assertions then read groups, whole context entity lists and index lookups after
 * each Execute. Ordering by creationIndex keeps the expected arrays independent of the order a
 * context returns its entities in.
 */
using System.Linq;
using Xunit;

/// <summary>
/// The rules the game logic rests on, through the project's own contexts and systems: groups
/// follow components, reactive systems run on what their collector gathered, and entity indices
/// find entities by key.
/// </summary>
public class EcsTests
{
    [Fact]
    public void InputCleanupDestroysWhatItsGroupHoldsNow()
    {
        var input = new InputContext();
        var cleanup = new ServerInputCleanupSystem(input);
        var throwGroup = input.GetGroup(InputMatcher.ThrowInput);

        var thrown = input.CreateEntity();
        thrown.AddThrowInput(10, 1);
        var withdrawn = input.CreateEntity();
        withdrawn.AddForfeitInput(11, 2);
        var owner = input.CreateEntity();
        owner.AddOwner(1);
        input.CreateEntity().AddTimeToOpponentStrikeInput(12, 1, 0.5f);
        // Only the thrown entity has a ThrowInput; the other three carry different components.
        Assert.Equal(new[] { thrown }, throwGroup.GetEntities());

        // The forfeit is removed before Execute, so the cleanup judges this entity as it is now:
        // it survives with the owner, while the throw and time-to-strike inputs are destroyed.
        withdrawn.RemoveForfeitInput();
        cleanup.Execute();

        Assert.Equal(new[] { withdrawn, owner }, input.GetEntities().OrderBy(e => e.creationIndex));
        Assert.Equal(0, throwGroup.count);
    }

    [Fact]
    public void ClientHistoryWritersRecordTheReceiveBallInput()
    {
        var contexts = new Contexts();
        var writers = new ClientInputHistoryWriterSystems(contexts);
        contexts.input.CreateEntity().AddReceiveBallInput(12, 1);

        writers.Execute();

        // The writers copy the input into the history context, where the index lookup for 1 finds
        // it with its tick 12.
        Assert.Equal(12, contexts.history.GetEntitiesWithReceiveBallInput(1).Single().receiveBallInput.SimulationTick);
    }

    [Fact]
    public void HistoryCleanupRunsOnCollectedRemoteStatesAndFindsInputsByOwner()
    {
        var contexts = new Contexts();
        var history = contexts.history;
        var cleanup = new ClientThrowInputHistoryCleanupSystem(history, contexts.remoteState);

        var acknowledged = history.CreateEntity();
        acknowledged.AddThrowInput(5, 1);
        var pending = history.CreateEntity();
        pending.AddThrowInput(9, 1);
        var otherPlayer = history.CreateEntity();
        otherPlayer.AddThrowInput(3, 2);
        Assert.Equal(new[] { acknowledged, pending }, history.GetEntitiesWithThrowInput(1).OrderBy(e => e.creationIndex));

        // Nothing collected yet: the system does not run.
        cleanup.Execute();
        Assert.Equal(3, history.count);

        var remote = contexts.remoteState.CreateEntity();
        // A state for player 1 at tick 6 removes owner-1 throws up to that tick: acknowledged (5)
        // goes, pending (9) and the owner-2 throw (3) stay.
        remote.AddComponent(RemoteStateComponentsLookup.PlayerRemoteState, new PlayerRemoteStateComponent { Id = 1, SimulationTick = 6 });
        cleanup.Execute();
        Assert.Equal(new[] { pending, otherPlayer }, history.GetEntities().OrderBy(e => e.creationIndex));
        Assert.Equal(new[] { pending }, history.GetEntitiesWithThrowInput(1));

        // The collected state was used up: a later input is left alone until a new state arrives.
        var late = history.CreateEntity();
        late.AddThrowInput(4, 1);
        cleanup.Execute();
        Assert.Equal(3, history.count);

        // Replacing the owner moves the entity in the index at once; the replaced state at tick 9
        // is collected anew and removes pending (9), otherPlayer (3) and late (4), so a tick equal
        // to the state's is removed too.
        otherPlayer.ReplaceThrowInput(3, 1);
        Assert.Empty(history.GetEntitiesWithThrowInput(2));
        remote.ReplaceComponent(RemoteStateComponentsLookup.PlayerRemoteState, new PlayerRemoteStateComponent { Id = 1, SimulationTick = 9 });
        cleanup.Execute();
        Assert.Empty(history.GetEntities());
        Assert.Empty(history.GetEntitiesWithThrowInput(1));
    }
}
