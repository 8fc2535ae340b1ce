// Stand-in for DOTween (DG.Tweening): the hidden object whose Update advances the tweens.
namespace DG.Tweening
{
    internal static class DOTweenComponent
    {
        internal static void EnsureCreated()
        {
        }
    }
}
