/*
 * Event visibility starts at 1, so a default-initialised value of 0 matches no named member.
 */
namespace GooglePlayGames.BasicApi.Events
{
    public enum EventVisibility
    {
        Hidden = 1,
        Revealed = 2
    }
}
