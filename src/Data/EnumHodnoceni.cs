namespace SVJManazer.Data
{
    /// <summary>
    /// Hodnocení osoby; názvy členů se ukládají do databáze a nabízejí se v detailu osoby.
    /// </summary>
    public enum EnumHodnoceni
    {
        Neutrální,
        Kladné,
        Záporné
    }
}
