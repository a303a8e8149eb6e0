namespace N0
{
    /// <summary>
    /// Card ranks. Runs and card values rely on the numbers 1 to 13.
    /// </summary>
    public enum T23
    {
        Ace = 1,
        Two,
        Three,
        Four,
        Five,
        Six,
        Seven,
        Eight,
        Nine,
        Ten,
        Jack,
        Queen,
        King
    }
}
