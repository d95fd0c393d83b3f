/*
 * Leaderboard query options. All three enums start at 1, so default(enum), which is 0, equals none
 * of their named members.
 */
namespace GooglePlayGames.BasicApi
{
    public enum LeaderboardStart
    {
        TopScores = 1,
        PlayerCentered = 2,
    }

    public enum LeaderboardTimeSpan
    {
        Daily = 1,
        Weekly = 2,
        AllTime = 3,
    }

    public enum LeaderboardCollection
    {
        Public = 1,
        Social = 2,
    }
}
