/*
 * Invitation handler signature, carrying a flag that says whether the invitation should be
 * accepted without asking.
 */
using GooglePlayGames.BasicApi.Multiplayer;

namespace GooglePlayGames.BasicApi
{
    public delegate void InvitationReceivedDelegate(Invitation invitation, bool shouldAutoAccept);
}
