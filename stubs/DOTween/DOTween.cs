// Stand-in for DOTween (DG.Tweening): the namespace the game imports; no tween call is made by the game.
namespace DG.Tweening
{
    /// <summary>Only imported by the game (UIManager, StatsUI, MapController, DRSSystem); no member is used.</summary>
    public static class DOTween
    {
    }
}
