namespace SVJManazer.Data
{
    /// <summary>
    /// Hlas při hlasování; názvy členů se ukládají do souborů hlasování.
    /// </summary>
    public enum EnumHlas
    {
        Pro,
        Proti,
        Zdržel,
        Neplatný
    }
}
