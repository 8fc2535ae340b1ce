/// <summary>
/// Referee message view with in, out and miss animations.
/// </summary>
public interface IRefereeMessageView
{
    void PlayInAnimation();
    void PlayOutAnimation();
    void PlayMissAnimation();
}
