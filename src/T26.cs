namespace N0
{
    /// <summary>
    /// Card suits. T3 loads each face image by suit name followed by rank name.
    /// </summary>
    public enum T26
    {
        Clubs,
        Diamonds,
        Hearts,
        Spades
    }
}
