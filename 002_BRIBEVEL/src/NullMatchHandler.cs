/// <summary>
/// Match handler with no behaviour: every method is empty, and MatchEnded stays false because
/// nothing here ever sets it.
/// </summary>
public class NullMatchHandler : IMatchHandler
{ 
  public bool MatchEnded { get; }
  public void SetTourMatchRewardHandler(MatchRewardHandler rewardHandler)
  {
    
  }

  public void OnApplicationPause(bool pause)
  {
  }

  public void ShowEmojiOnMatchEnd(int publicId, string emojiId)
  {
    
  }

  public void ShowSpeechOnMatchEnd(int publicId, string emojiId)
  {
    
  }
}
