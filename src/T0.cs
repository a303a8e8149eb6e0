namespace N0
{
    /// <summary>
    /// How a round ended. None means the round is still running.
    /// </summary>
    public enum T0
    {
        None,
        Drawed,
        TongIts,
        StackExhausted
    }
}
