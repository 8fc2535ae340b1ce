/*
 * Match handler that reports whether the match ended, takes a tour reward handler and pause
 * events, and shows emoji or speech at match end.
 */
using UI;

public interface IMatchHandler
{
    bool MatchEnded { get; }

    void SetTourMatchRewardHandler(MatchRewardHandler rewardHandler);
    void OnApplicationPause(bool pause);
    void ShowEmojiOnMatchEnd(int publicId, string emojiId);
    void ShowSpeechOnMatchEnd(int publicId, string emojiId);
}
