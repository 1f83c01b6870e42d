namespace SVJManazer.Data
{
    public static class FiltryObecnyObjekt
    {
        /// <summary>
        /// Copies the shared base fields. The Id is kept, so links that point at the original
        /// object stay valid when a duplicate is merged into it.
        /// </summary>
        public static void CopyFrom(this ObecnyObjekt puvodni, ObecnyObjekt novy)
        {
            puvodni.Nazev = novy.Nazev;
            puvodni.Poznamky = novy.Poznamky;
            puvodni.Odkazy = novy.Odkazy;
            puvodni.Barva = novy.Barva;
            puvodni.Tagy = novy.Tagy;
        }
    }
}
