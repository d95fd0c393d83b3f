/// <summary>
/// Const strings are compiled into every caller, so changing this value means rebuilding all code
/// that reads it.
/// </summary>
public static class GPGSIds
{
	// achievement game finish
	public const string achievement_game_finish = "YOUR_ACHIEVEMENT_ID";
};
