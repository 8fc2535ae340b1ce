/// <summary>
/// Switches court lines between the gameplay look and the official review look.
/// </summary>
public interface ICourtLinesVisual {
	void SetGameplayVisual ();
	void SetOfficialReviewVisual ();
}
