namespace N0
{
    /// <summary>
    /// Kinds of meld. SpecialSet is four of a rank and SpecialRun five or more cards in sequence.
    /// </summary>
    public enum T34
    {
        None,
        Set,
        SpecialSet,
        Run,
        SpecialRun
    }
}
