/*
 * Declares the delegate types used as event signatures in the application. Most take no arguments.
 * Others pass a URL, a success flag, a ZaznamIR, a Rizeni, or an UdajeOObjektuVKN record for a
 * Dum, Jednotka, Osoba or Rizeni when a check completes.
 */
using SVJManazer.Data;

namespace SVJManazer
{
    public delegate void ZavreniControluPrihlaseniEventHandler();

    public delegate void ZavreniControluAktivaceLicenceEventHandler();

    public delegate void UdalostInicializaceBrowseruDokoncenaEventHandler();

    public delegate void UdalostNavigaceNaStrankuZacinaEventHandler();

    public delegate void UdalostNavigaceNaStrankuDokoncenaEventHandler();

    public delegate void UdalostVyhledaniStavbyDokoncenoEventHandler(string url);

    public delegate void UdalostNacteniZIRDokoncenoEventHandler();

    /// <summary>
    /// bezChyb tells handlers whether loading ended without errors.
    /// </summary>
    public delegate void NacitaniKompletneDokoncenoEventHandler(bool bezChyb);

    public delegate void KontrolaUdajuOOsobeVIRDokoncenaEventHandler(UserControly.ZaznamIR zaznam);

    public delegate void StrankaVyhledaniStavbyNactenaEventHandler();

    public delegate void KontrolaUdajuODomeDokoncenaEventHandler(UdajeOObjektuVKN<Dum> udajeODome);

    public delegate void KontrolaUdajuOJednotceDokoncenaEventHandler(UdajeOObjektuVKN<Jednotka> udajeOJednotce);

    public delegate void KontrolaUdajuOOsobeDokoncenaEventHandler(UdajeOObjektuVKN<Osoba> udajeOOsobe);

    public delegate void KontrolaUdajuORizeniDokoncenaEventHandler(UdajeOObjektuVKN<Rizeni> udajeORizeni);

    public delegate void NactiRizeniVKNEventHandler(Rizeni rizeni);
}
