using SVJManazer.Data;

namespace SVJManazer
{
    public delegate void ZavreniControluPrihlaseniEventHandler();

    public delegate void ZavreniControluAktivaceLicenceEventHandler();

    public delegate void UdalostInicializaceBrowseruDokoncenaEventHandler();

    public delegate void UdalostNavigaceNaStrankuZacinaEventHandler();

    public delegate void UdalostNavigaceNaStrankuDokoncenaEventHandler();
}
