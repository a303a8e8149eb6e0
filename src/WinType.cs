namespace N0
{
    /// <summary>
    /// What a loser pays the winner for: 10, 15 and 5 (T10.ExecuteFunction).
    /// </summary>
    public enum WinType
    {
        NormalWin,
        TongItsDraw,
        Burned
    }
}
