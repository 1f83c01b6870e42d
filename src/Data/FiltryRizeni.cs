/*
 * Extension methods that find, filter and sort collections of Rizeni, and copy one proceeding's
 * data onto another. The filters are deferred Where calls that can be chained before enumeration.
 * The two lookups return the first match in sequence order, or null.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace SVJManazer.Data
{
    public static class FiltryRizeni
    {
        public static Rizeni VyfiltrujPodleId(this IEnumerable<Rizeni> rizeni, Guid idRizeni) => rizeni.FirstOrDefault(j => j.Id == idRizeni);
        public static Rizeni VyfiltrujPodleNazvu(this IEnumerable<Rizeni> rizeni, string nazev) => rizeni.FirstOrDefault(j => j.Nazev == nazev);
        public static IEnumerable<Rizeni> VyfiltrujPodleNazvuJednotky(this IEnumerable<Rizeni> rizeni, string nazevJednotky) => rizeni.Where(j => j.JednotkyVRizeni.Contains(nazevJednotky));
        /// <summary>
        /// Searches the name, the notes and the participant and subject strings. Only those fields
        /// are lowered and the search text is used as given, so only lower-case search text can
        /// match.
        /// </summary>
        public static IEnumerable<Rizeni> VyfiltrujPodleHledanehoTextu(this IEnumerable<Rizeni> rizeni, string hledanyText) => rizeni.Where(j => j.Nazev.ToLower().Contains(hledanyText) || j.Poznamky.ToLower().Contains(hledanyText) || j.UcastniciRizeniString.ToLower().Contains(hledanyText) || j.PredmetyRizeniString.ToLower().Contains(hledanyText));
        public static IEnumerable<Rizeni> VyfiltrujPodleNevzatychNaVedomi(this IEnumerable<Rizeni> rizeni) => rizeni.Where(j => !j.VzatoNaVedomi);
        /// <summary>
        /// Keeps proceedings not yet acknowledged, plus any marked ExekuceVKN even after
        /// acknowledgement.
        /// </summary>
        public static IEnumerable<Rizeni> VyfiltrujPodleNevzatychNaVedomiNeboExekuce(this IEnumerable<Rizeni> rizeni) => rizeni.Where(j => !j.VzatoNaVedomi || j.ExekuceVKN);
        public static IEnumerable<Rizeni> VyfiltrujPodleNeukoncenych(this IEnumerable<Rizeni> rizeni) => rizeni.Where(j => j.Bezici);

        /// <summary>
        /// Sorting a bool in descending order puts running proceedings (Bezici true) before
        /// finished ones. Within each group, the newest DatumZalozeniRizeni comes first.
        /// </summary>
        public static IEnumerable<Rizeni> SetridDefaultne(this IEnumerable<Rizeni> rizeni) => rizeni.OrderByDescending(j => j.Bezici).ThenByDescending(j => j.DatumZalozeniRizeni);

        /// <summary>
        /// Base fields come from FiltryObecnyObjekt.CopyFrom. The lines below then overwrite each
        /// proceeding-specific property of puvodni with the value from nove.
        /// </summary>
        public static void CopyFrom(this Rizeni puvodni, Rizeni nove)
        {
            FiltryObecnyObjekt.CopyFrom(puvodni, nove);

            puvodni.PracovisteVKNCele = nove.PracovisteVKNCele;
            puvodni.PracovisteVKN = nove.PracovisteVKN;
            puvodni.DatumZalozeniRizeni = nove.DatumZalozeniRizeni;
            puvodni.StavRizeni = nove.StavRizeni;
            puvodni.PredmetyRizeni = nove.PredmetyRizeni;
            puvodni.Varovani = nove.Varovani;
            puvodni.VzatoNaVedomi = nove.VzatoNaVedomi;
            puvodni.JednotkyVRizeni = nove.JednotkyVRizeni;
            puvodni.UcastniciRizeni = nove.UcastniciRizeni;
            puvodni.ProvedeneOperace = nove.ProvedeneOperace;
        }
    }
}
