// Stand-in for DOTween (a small tween engine): the enums and the callback type the game's scripts use.
namespace DG.Tweening
{
    /// <summary>A callback of a tween (OnPlay, OnPause, OnComplete, OnRewind, OnStepComplete).</summary>
    public delegate void TweenCallback();

    /// <summary>The easing curves the game uses; a Tweener left alone eases OutQuad, a Sequence Linear.</summary>
    public enum Ease
    {
        Linear,
        OutQuad,
        InQuart,
        OutBack,
    }

    /// <summary>Restart: every loop runs start to end. Yoyo: every other loop runs back from end to start.</summary>
    public enum LoopType
    {
        Restart,
        Yoyo,
    }

    /// <summary>Fast: the shortest way to the given angles. FastBeyond360: the full way (e.g. to -360).
    /// LocalAxisAdd: adds the given angles to the start rotation.</summary>
    public enum RotateMode
    {
        Fast,
        FastBeyond360,
        LocalAxisAdd,
    }

    /// <summary>What DOText shows for the part not typed yet: nothing, or random characters.</summary>
    public enum ScrambleMode
    {
        None,
        All,
    }
}
