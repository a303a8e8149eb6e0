namespace N0
{
    /// <summary>
    /// The easing curves of MoveAnimation. EaseOutExpo is its default branch.
    /// </summary>
    public enum T29
    {
        Linear,
        EaseInQuad,
        EaseOutQuad,
        EaseInOutQuad,
        EaseInCubic,
        EaseOutCubic,
        EaseInOutCubic,
        EaseInQuart,
        EaseInExpo,
        EaseOutExpo
    }
}
