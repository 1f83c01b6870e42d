/*
 * Copies a cash entry's values into an existing instance: first the common fields through
 * FiltryObecnyObjekt.CopyFrom, then the date, amount and person.
 */
namespace SVJManazer.Data
{
    public static class FiltryPokladna
    {
        public static void CopyFrom(this PokladniVydajPrijem puvodni, PokladniVydajPrijem novy)
        {
            FiltryObecnyObjekt.CopyFrom(puvodni, novy);

            puvodni.Datum = novy.Datum;
            puvodni.Castka = novy.Castka;
            puvodni.IdOsoby = novy.IdOsoby;
            puvodni.OsobaString = novy.OsobaString;
        }
    }
}
