/// <summary>
/// Sets up the current tutorial step in a metagame view.
/// </summary>
public interface IMetagameTutorialViewController
{
    void SetupTutorialStep();
}
