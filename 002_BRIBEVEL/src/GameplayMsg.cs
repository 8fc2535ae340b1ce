/*
 * Declares the message type ids for gameplay traffic on top of MsgType, grouped by thousands:
 * joining at 1000, state changes at 2000, input and emoji at 3000, match lifecycle at 4000,
 * presence and cheats at 5000.
 */
using UnityEngine.Networking;

public class GameplayMsg : MsgType
{
    public static readonly short
        JoinMatch = 1000,
        PreparingMatch = 1005,
        ReadyForMatch = 1010,
        JoinMatchError = 1020,
        JoinSpectatorMatch = 1030,
        JoinSpectatorMatchError = 1040,
        StateChangeGame = 2000,
        StateChangeBall = 2020,
        StateChangePlayer = 2030,
        StateChangeGameState = 2035,
        StateChangeOfficialReview = 2040,
        StateChangeIntermission = 2050,
        Input = 3000,
        Emoji = 3500,
        PrepareMatch = 4000,
        StartMatch = 4010,
        EndMatch = 4020,
        EndReplayMatch = 4021,
        CancelMatch = 4030,
        JoinedMatch = 5000,
        LeftMatch = 5010,
		GameplayFeaturesCheat = 5050;
}
