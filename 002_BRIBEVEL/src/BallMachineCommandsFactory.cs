/*
 * Queues ball machine commands as new entities in the game context, each holding an integer and a
 * Vector3. The two onboard methods each add one command numbered 0 that is never flagged for
 * removal on expiry. AddPracticeCommands adds 60 commands numbered 0 to 59, all flagged
 * isDestroyWhenExpired, in blocks that each share one Vector3.
 */
using UnityEngine;

public class BallMachineCommandsFactory
{
    readonly GameContext _gameContext;

    public BallMachineCommandsFactory(GameContext gameContext)
    {
        _gameContext = gameContext;
    }

    public void AddOnboardBaselineNonExpiringCommand()
    {
        _gameContext.CreateEntity().AddBallMachineCommand(0, new Vector3(1, 4, -24 ));
    }

    public void AddOnboardCloseToTheNetNonExpiringCommand()
    {
        _gameContext.CreateEntity().AddBallMachineCommand(0, new Vector3(-2, 6, -19 ));
    }

    public void AddPracticeCommands()
    {
        // t is shared by every loop, so each loop resumes where the previous one stopped. Each
        // bound is a running total, not a block size.
        int t = 0;

        // t 0–3 get (0, 3, −30). The blocks 4–5, 6–7 and 8–9 then step x to 1, 2 and 3 at the same
        // y and z.
        while (t < 4)
        {
            var command = _gameContext.CreateEntity();

            command.AddBallMachineCommand(t++, new Vector3(0, 3, -30));
            // Practice commands get the expiry flag; the onboard commands above never set it.
            command.isDestroyWhenExpired = true;
        }

        while (t < 6)
        {
            var command = _gameContext.CreateEntity();

            command.AddBallMachineCommand(t++, new Vector3(1, 3, -30));
            command.isDestroyWhenExpired = true;
        }

        while (t < 8)
        {
            var command = _gameContext.CreateEntity();

            command.AddBallMachineCommand(t++, new Vector3(2, 3, -30));
            command.isDestroyWhenExpired = true;
        }

        while (t < 10)
        {
            var command = _gameContext.CreateEntity();

            command.AddBallMachineCommand(t++, new Vector3(3, 3, -30));
            command.isDestroyWhenExpired = true;
        }

        // 10–15 step x back through 1, −1 and −3. 16–23 switch to y 6 and z −18 with x at −3, −1,
        // 1 and 3.
        while (t < 12)
        {
            var command = _gameContext.CreateEntity();

            command.AddBallMachineCommand(t++, new Vector3(1, 3, -30));
            command.isDestroyWhenExpired = true;
        }

        while (t < 14)
        {
            var command = _gameContext.CreateEntity();

            command.AddBallMachineCommand(t++, new Vector3(-1, 3, -30));
            command.isDestroyWhenExpired = true;
        }

        while (t < 16)
        {
            var command = _gameContext.CreateEntity();

            command.AddBallMachineCommand(t++, new Vector3(-3, 3, -30));
            command.isDestroyWhenExpired = true;
        }

        while (t < 18)
        {
            var command = _gameContext.CreateEntity();

            command.AddBallMachineCommand(t++, new Vector3(-3, 6, -18));
            command.isDestroyWhenExpired = true;
        }

        while (t < 20)
        {
            var command = _gameContext.CreateEntity();

            command.AddBallMachineCommand(t++, new Vector3(-1, 6, -18));
            command.isDestroyWhenExpired = true;
        }

        while (t < 22)
        {
            var command = _gameContext.CreateEntity();

            command.AddBallMachineCommand(t++, new Vector3(1, 6, -18));
            command.isDestroyWhenExpired = true;
        }

        while (t < 24)
        {
            var command = _gameContext.CreateEntity();

            command.AddBallMachineCommand(t++, new Vector3(3, 6, -18));
            command.isDestroyWhenExpired = true;
        }

        // The last block is the largest: t 24 to 59, 36 commands, all at (0, 9, −15).
        while (t < 60)
        {
            var command = _gameContext.CreateEntity();

            command.AddBallMachineCommand(t++, new Vector3(0, 9, -15));
            command.isDestroyWhenExpired = true;
        }
    }
}
