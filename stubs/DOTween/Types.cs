// Stand-in for DOTween (DG.Tweening): the delegates and enums the project names.
namespace DG.Tweening
{
    public delegate void TweenCallback();

    public delegate T DOGetter<out T>();

    public delegate void DOSetter<in T>(T pNewValue);

    public enum Ease
    {
        Linear,
        InQuad,
        OutQuad,
        InBack,
        OutBack,
        OutExpo,
        OutBounce,
    }

    public enum LoopType
    {
        Restart,
    }

    public enum RotateMode
    {
        Fast,
        FastBeyond360,
    }
}
