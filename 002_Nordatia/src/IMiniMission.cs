/// <summary>
/// Contract for a small mission: setup, a UI refresh, a completion test, a flag that says whether
/// the UI needs frequent refreshes, and a deactivation hook.
/// </summary>
public interface IMiniMission
{
    void Setup();

    void UpdateUI();

    bool isCompleted();

    bool isUpdateUIFrequently();

    void isDeactive();
}
