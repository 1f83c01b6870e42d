/*
 * Fills a WPF scheduler control with the dated records of the selected building: Revize, Ukol,
 * Rizeni, PokladniVydajPrijem and Majetek items. Refresh turns each record into one or more Event
 * entries, each tagged with its source type and Id. A double click reads those two values back to
 * open the matching detail module. The mode, paging and today buttons and the date picker all move
 * the scheduler's SelectedDate and then call ZmenaZobrazenehoDatumu, which writes the visible
 * range into the picker's Tag and syncs the picker's date. DateTime.MinValue is treated as "no
 * date" for most of the records.
 */
using System;
using WpfScheduler;
using SVJManazer.Data;
using Brush = System.Windows.Media.Brush;
using Brushes = System.Windows.Media.Brushes;
using BrushConverter = System.Windows.Media.BrushConverter;
using SVJManazer.Moduly.Revize;
using System.Windows;
using System.Windows.Controls;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media.Effects;
using SVJManazer.UserControly;
using SVJManazer.Moduly.Pokladna;
using SVJManazer.Moduly.Rizeni;
using SVJManazer.Moduly.Majetek;
using SVJManazer.Moduly.Ukoly;

namespace SVJManazer.Moduly.Kalendar
{
    #region TŘÍDA Kalendar

    public partial class Kalendar : ObecnyUserControl
    {
        private List<TypUkolu> _vsechnyTypyUkolu { get; set; }
        private TypUkolu _vybranyTypUkolu { get; set; }


        #region --- KONSTRUKTOR etc. ---

        public Kalendar()
        {
            // InitializeComponent creates scheduler and dtpDatum, so it must run before the
            // handlers below are attached to them.
            InitializeComponent();
            // Kvůli práci s UserControlem...
            scheduler.OnDateClick += scheduler_OnDateClick;
            // This handler pushes the picked date into the scheduler. ZmenaZobrazenehoDatumu later
            // writes that same value back into the picker.
            dtpDatum.SelectedDateChanged += dtpDatum_SelectedDateChanged;

            // Nastavime aktualni den...
            scheduler.SelectedDate = DateTime.Today;
        }

        public override void Inicializace()
        {
            // Only the picker date and range label are updated here. Entries appear only after
            // Refresh is called.
            ZmenaZobrazenehoDatumu();
        }

        /// <summary>
        /// Rebuilds every entry from the selected building. Clearing first keeps repeated calls
        /// from duplicating entries. Each kind is listed only when the building is licensed for its
        /// module, under the code the main window's menu uses for it, so nothing of another module
        /// can be opened from here.
        /// </summary>
        public override void Refresh()
        {
            // revize
            scheduler.Events.Clear();
            // Every performed inspection with a set date and the planned next one become separate
            // all-day entries. All of them carry the parent revize.Id, so a double click on any of
            // them opens the same Revize detail.
            foreach (SVJManazer.Data.Revize revize in PolozkyPovolenehoModulu(Properties.Resources.Kod_modulu_revize, Databaze.VybranyDum.Revize))
            {
                foreach (ProvedeniRevize provedeniRevize in revize.ProvedeneRevize)
                {
                    // DateTime.MinValue marks a performance whose date was never filled in; such
                    // rows are skipped.
                    if (provedeniRevize.DatumProvedeniRevize != DateTime.MinValue)
                        scheduler.AddEvent(new Event
                        {
                            Subject = $"Revize (provedení): {revize.Nazev}",
                            Color = Brushes.LightSkyBlue,
                            Start = provedeniRevize.DatumProvedeniRevize,
                            End = provedeniRevize.DatumProvedeniRevize,
                            AllDay = true,
                            TypeOfEvent = typeof(SVJManazer.Data.Revize),
                            IdOfOriginalObject = revize.Id
                        });
                }

                // The planned date is nullable, so both null and MinValue count as unset.
                if (revize.DatumPristihoProvedeni != null &&
                    revize.DatumPristihoProvedeni != DateTime.MinValue)
                {
                    DateTime datumPristihoProvedeni = (DateTime)revize.DatumPristihoProvedeni;
                    scheduler.AddEvent(new Event
                    {
                        Subject = $"Revize (plánováno): {revize.Nazev}",
                        Color = Brushes.LightSkyBlue,
                        Start = datumPristihoProvedeni,
                        End = datumPristihoProvedeni,
                        AllDay = true,
                        TypeOfEvent = typeof(SVJManazer.Data.Revize),
                        IdOfOriginalObject = revize.Id
                    });
                }
            }

            // ukoly
            foreach (Ukol ukol in PolozkyPovolenehoModulu(Properties.Resources.Kod_modulu_zavady, Databaze.VybranyDum.Ukoly))
            {
                // A task is shown when at least one of its two dates is set. A missing date is
                // replaced by the other one below, so the entry always has both a start and an
                // end.
                if (ukol.DatumNahlaseni != DateTime.MinValue || ukol.DatumVyreseni != DateTime.MinValue)
                {
                    // Example: reported at 10:00 and never resolved (DatumVyreseni is MinValue)
                    // gives datumOd = datumDo = 10:00. That is not midnight, so the entry is not
                    // all-day, and the end is moved to 11:00 to give it a visible length. A task
                    // reported and resolved at midnight becomes a single all-day entry.
                    DateTime datumOd = ukol.DatumNahlaseni != DateTime.MinValue ? ukol.DatumNahlaseni : ukol.DatumVyreseni;
                    DateTime datumDo = ukol.DatumVyreseni != DateTime.MinValue ? ukol.DatumVyreseni : ukol.DatumNahlaseni;

                    // 1) pokud nahlášení ani vyřešení úkolu nemají zadaný čas, pak den celý...
                    bool cely_den = datumOd.TimeOfDay == TimeSpan.Zero && datumDo.TimeOfDay == TimeSpan.Zero;
                    // 2) pokud nejde o celý den a nahlášení i vyřešení úkolu jsou stejné, pak prodloužíme čas do jedné hodiny...
                    if (!cely_den && datumOd == datumDo) datumDo = datumDo.AddHours(1);

                    // The type is added in parentheses only when it differs, ignoring case, from
                    // the plain "úkol". For example, type Závada and name X gives "Úkol (Závada):
                    // X".
                    scheduler.AddEvent(new Event
                    {
                        Subject = $"Úkol{(ukol.TypUkolu.ToString().ToLower() == "úkol" ? "" : $" ({ukol.TypUkolu})")}: {ukol.Nazev}",
                        Color = Brushes.LightGreen,
                        Start = datumOd,
                        End = datumDo,
                        AllDay = cely_den,
                        TypeOfEvent = typeof(Ukol),
                        IdOfOriginalObject = ukol.Id
                    });
                }
            }

            // rizeni
            foreach (SVJManazer.Data.Rizeni rizeni in PolozkyPovolenehoModulu(Properties.Resources.Kod_modulu_kontrola_kn, Databaze.VybranyDum.Rizeni))
            {
                // Only null is checked here, not DateTime.MinValue.
                if (rizeni.DatumZalozeniRizeni != null)
                {
                    // The subject puts the proceeding details and the list of units on two lines.
                    DateTime datumZalozeni = (DateTime)rizeni.DatumZalozeniRizeni;
                    scheduler.AddEvent(new Event
                    {
                        Subject = $"Řízení v KN: {rizeni.PodrobnostiRizeni}{Environment.NewLine}{rizeni.JednotkyVRizeniString}",
                        Color = (Brush)new BrushConverter().ConvertFromString("#ffd200"),
                        Start = datumZalozeni,
                        End = datumZalozeni,
                        AllDay = true,
                        TypeOfEvent = typeof(SVJManazer.Data.Rizeni),
                        IdOfOriginalObject = rizeni.Id
                    });
                }
            }

            // pokladni-transakce
            foreach (PokladniVydajPrijem konkretniTransakceVPokladne in PolozkyPovolenehoModulu(Properties.Resources.Kod_modulu_pokladna, Databaze.VybranyDum.Pokladna.PokladniVydajePrijmy))
            {
                // A negative Castka is shown as an expense (Výdaj), and zero or a positive Castka
                // as income (Příjem).
                if (konkretniTransakceVPokladne.Datum != DateTime.MinValue)
                {
                    // The sign is dropped for display with Math.Abs, and N2 formats the amount
                    // with two decimals in the current culture. For example, -1500 shows as a
                    // Výdaj of 1500 with two decimal places.
                    string vydajPrijem = konkretniTransakceVPokladne.Castka < 0 ? "Výdaj" : "Příjem";
                    scheduler.AddEvent(new Event
                    {
                        Subject = $"{vydajPrijem}: {Math.Abs(konkretniTransakceVPokladne.Castka):N2} Kč{Environment.NewLine}{konkretniTransakceVPokladne.Nazev}",
                        Color = (Brush)new BrushConverter().ConvertFromString("#ff7777"),
                        Start = konkretniTransakceVPokladne.Datum,
                        End = konkretniTransakceVPokladne.Datum,
                        AllDay = true,
                        TypeOfEvent = typeof(PokladniVydajPrijem),
                        IdOfOriginalObject = konkretniTransakceVPokladne.Id
                    });
                }
            }

            // majetek
            foreach (SVJManazer.Data.Majetek majetek in PolozkyPovolenehoModulu(Properties.Resources.Kod_modulu_majetek, Databaze.VybranyDum.Majetek))
            {
                // Acquisition, warranty expiry and disposal are three independent optional dates.
                // Each one that is set adds its own entry, so one asset can appear up to three
                // times, plus once for each repair.
                if (majetek.DatumPorizeni != null &&
                    majetek.DatumPorizeni != DateTime.MinValue)
                {
                    DateTime datumPorizeni = (DateTime)majetek.DatumPorizeni;

                    scheduler.AddEvent(new Event
                    {
                        Subject = $"Majetek (pořízení): {majetek.Nazev}",
                        Color = (Brush)new BrushConverter().ConvertFromString("#ffff77"),
                        Start = datumPorizeni,
                        End = datumPorizeni,
                        AllDay = true,
                        TypeOfEvent = typeof(SVJManazer.Data.Majetek),
                        IdOfOriginalObject = majetek.Id
                    });
                }

                if (majetek.DatumVyprseniZaruky != null &&
                    majetek.DatumVyprseniZaruky != DateTime.MinValue)
                {
                    DateTime datumVyprseniZaruky = (DateTime)majetek.DatumVyprseniZaruky;
                    scheduler.AddEvent(new Event
                    {
                        Subject = $"Majetek (vypršení záruky): {majetek.Nazev}",
                        Color = (Brush)new BrushConverter().ConvertFromString("#ffff77"),
                        Start = datumVyprseniZaruky,
                        End = datumVyprseniZaruky,
                        AllDay = true,
                        TypeOfEvent = typeof(SVJManazer.Data.Majetek),
                        IdOfOriginalObject = majetek.Id
                    });
                }

                if (majetek.DatumVyrazeni != null &&
                    majetek.DatumVyrazeni != DateTime.MinValue)
                {
                    DateTime datumVyrazeni = (DateTime)majetek.DatumVyrazeni;

                    // Here the type is taken from the runtime type of the object, not from typeof.
                    // The double-click dispatch compares this value exactly against
                    // typeof(SVJManazer.Data.Majetek).
                    scheduler.AddEvent(new Event
                    {
                        Subject = $"Majetek (vyřazení): {majetek.Nazev}",
                        Color = (Brush)new BrushConverter().ConvertFromString("#ffff77"),
                        Start = datumVyrazeni,
                        End = datumVyrazeni,
                        AllDay = true,
                        TypeOfEvent = majetek.GetType(),
                        IdOfOriginalObject = majetek.Id
                    });
                }

                // Repairs are listed under the asset's Id, so double-clicking a repair opens the
                // asset detail. DatumOpravy is used as it is, without the MinValue check applied
                // to the other dates.
                foreach (Oprava konkretniOpravaMajetku in majetek.Opravy)
                {
                    DateTime datumOpravyMajetku = konkretniOpravaMajetku.DatumOpravy;
                    scheduler.AddEvent(new Event
                    {
                        Subject = $"Majetek (oprava): {majetek.Nazev}",
                        Color = (Brush)new BrushConverter().ConvertFromString("#ffff77"),
                        Start = datumOpravyMajetku,
                        End = datumOpravyMajetku,
                        AllDay = true,
                        TypeOfEvent = majetek.GetType(),
                        IdOfOriginalObject = majetek.Id
                    });
                }
            }
        }

        /// <summary>
        /// The items when the building is licensed for their module, otherwise none.
        /// </summary>
        private static IEnumerable<T> PolozkyPovolenehoModulu<T>(string kodModulu, IEnumerable<T> polozky)
        {
            // The license is checked at each call, so a Refresh after the building or its license
            // changes picks up the new state. The same sequence is returned, not a copy.
            return Databaze.VybranyDum.JeModulPovoleny(kodModulu) ? polozky : Enumerable.Empty<T>();
        }

        public override void NastavFunkcePodleLicence()
        {
        }

        public override void NabidkaTisku(Button btnTisk)
        {
        }

        /// <summary>
        /// Used both by the day button (no date) and by a date click (that date).
        /// </summary>
        public void PrepniNaDen(DateTime? datum = null)

        {
            // A) prepneme kalendar na den...
            scheduler.Mode = Mode.DAY;
            NastavStylyTlacitekModuKalendare(modeDayBtn);
            // The day view is reset to today first. When a date is passed, ZmenaZobrazenehoDatumu
            // then replaces SelectedDate with it.
            scheduler.DayScheduler.CurrentDay = scheduler.SelectedDate = DateTime.Today; // dnesek...

            ZmenaZobrazenehoDatumu(datum);
        }

        private void ZobrazDetailUkolu(Guid id)
        {
            // The id comes from IdOfOriginalObject of the clicked entry, so it refers to a task of
            // the building selected at Refresh time.
            Ukol ukol = FiltryUkolu.VyfiltrujPodleId(Databaze.VybranyDum.Ukoly, id);
            // Provedeme spusteni daneho okna...
            ZobrazModul(new DetailUkolu(ukol));
        }

        private void ZobrazDetailRevize(Guid id)
        {
            SVJManazer.Data.Revize revize = FiltryRevizi.VyfiltrujPodleId(Databaze.VybranyDum.Revize, id);
            // Provedeme spusteni daneho okna...
            ZobrazModul(new DetailRevize(revize));
        }

        private void ZobrazDetailRizeni(Guid id)
        {
            SVJManazer.Data.Rizeni rizeni = FiltryRizeni.VyfiltrujPodleId(Databaze.VybranyDum.Rizeni, id);
            // Provedeme spusteni daneho okna...
            ZobrazModul(new DetailRizeni(rizeni));
        }

        private void ZobrazPokladnu(Guid id)
        {
            // The id is not used; the whole Pokladna module opens.
            ZobrazModul(new Pokladna.Pokladna());
        }

        private void ZobrazDetailMajetku(Guid id)
        {
            // Looks up the asset by the Id stored on the entry, which for repairs is also the
            // asset's Id.
            SVJManazer.Data.Majetek majetek = FiltryMajetku.VyfiltrujPodleId(Databaze.VybranyDum.Majetek, id);

            ZobrazModul(new DetailMajetku(majetek));
        }

        #endregion --- KONSTRUKTOR etc. ---


        #region --- REAKCE NA UDÁLOSTI (event handlery) ---
        private void scheduler_Loaded(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Dispatches on the TypeOfEvent values set in Refresh. An entry whose type matches none of
        /// these five branches does nothing.
        /// </summary>
        private void scheduler_OnEventDoubleClick(object sender, Event e)
        {
            if (e.TypeOfEvent == typeof(Ukol))
                ZobrazDetailUkolu(e.IdOfOriginalObject);
            else if (e.TypeOfEvent == typeof(SVJManazer.Data.Revize))
                ZobrazDetailRevize(e.IdOfOriginalObject);
            else if (e.TypeOfEvent == typeof(SVJManazer.Data.Rizeni))
                ZobrazDetailRizeni(e.IdOfOriginalObject);
            else if (e.TypeOfEvent == typeof(PokladniVydajPrijem))
                ZobrazPokladnu(e.IdOfOriginalObject);
            else if (e.TypeOfEvent == typeof(SVJManazer.Data.Majetek))
                ZobrazDetailMajetku(e.IdOfOriginalObject);
        }

        private void scheduler_OnDateClick(object sender, DateTime datum)
        {
            // prepne se na den kde se dvakrat kliknulo a nacte se datum kde se kliklo...
            PrepniNaDen(datum);
        }

        private void prevBtn_Click(object sender, RoutedEventArgs e)
        {
            // After paging, the label and picker are rebuilt from the scheduler's new day, week or
            // month.
            scheduler.PrevPage();
            ZmenaZobrazenehoDatumu();
        }

        private void nextBtn_Click(object sender, RoutedEventArgs e)
        {
            scheduler.NextPage();
            ZmenaZobrazenehoDatumu();
        }

        /// <summary>
        /// Shares the reset to today with date clicks through PrepniNaDen.
        /// </summary>
        private void modeDayBtn_Click(object sender, RoutedEventArgs e)
        {
            PrepniNaDen();
        }

        private void modeWeekBtn_Click(object sender, RoutedEventArgs e)
        {
            // A) prepneme kalendar na tyden...
            scheduler.Mode = Mode.WEEK;
            // The highlighted button is the one for the mode just set.
            NastavStylyTlacitekModuKalendare(modeWeekBtn);
            scheduler.SelectedDate = DateTime.Today;

            // B) opravneni posuneme zobrazeni na prvni den aktualniho tydne...
            scheduler.SelectedDate = scheduler.WeekScheduler.FirstDay; // posun na prvni den (v tydnu) aktualniho tydne...

            ZmenaZobrazenehoDatumu();
        }

        private void modeMonthBtn_Click(object sender, RoutedEventArgs e)
        {
            // A) prepneme kalendar na mesic...
            scheduler.Mode = Mode.MONTH;
            NastavStylyTlacitekModuKalendare(modeMonthBtn);
            // CurrentMonth and SelectedDate both become today, so the month view opens on the
            // current month.
            scheduler.MonthScheduler.CurrentMonth = scheduler.SelectedDate = DateTime.Today; // dnesek...

            ZmenaZobrazenehoDatumu();
        }

        private void todayBtn_Click(object sender, RoutedEventArgs e)
        {
            // prepnutí na dnešek - ale ponechaní stávajícího režimu zobrazení...
            scheduler.SelectedDate = DateTime.Today;
            // Mode is left unchanged; only the date moves, and the label follows the current mode.
            ZmenaZobrazenehoDatumu();
        }

        private void dtpDatum_SelectedDateChanged(object sender, SelectionChangedEventArgs e)
        {
            // A cleared picker (null) leaves the scheduler where it is.
            if (dtpDatum.SelectedDate != null)
            {
                scheduler.SelectedDate = (DateTime)dtpDatum.SelectedDate;
                ZmenaZobrazenehoDatumu();
            }
        }

        #endregion --- REAKCE NA UDÁLOSTI (event handlery) ---


        #region --- POMOCNÉ METODY ---

        /// <summary>
        /// Resets all three mode buttons first, so exactly one stays highlighted whichever was
        /// active before. TryFindResource returns null for a missing key, which leaves a button
        /// with its default style.
        /// </summary>
        private void NastavStylyTlacitekModuKalendare(Button kliknuteTlacitko)
        {
            // A) nastavime vychozi styl tlacitek + zvyrazneni tlacitka, ktery ma aktualne vazbu na model kalendare...
            modeDayBtn.Style = (System.Windows.Style)TryFindResource("SmallEditButtonStyle");
            modeWeekBtn.Style = (System.Windows.Style)TryFindResource("SmallEditButtonStyle");
            modeMonthBtn.Style = (System.Windows.Style)TryFindResource("SmallEditButtonStyle");

            kliknuteTlacitko.Style = (System.Windows.Style)TryFindResource("SmallBlueSaveButtonStyle");
        }

        /// <summary>
        /// With no date this only refreshes the picker to match the scheduler. With a date, it
        /// moves the scheduler there first.
        /// </summary>
        private void ZmenaZobrazenehoDatumu(DateTime? datum = null)
        {
            if (datum.HasValue)
                scheduler.SelectedDate = (DateTime)datum;

            // The Tag text depends on the mode: a single day in day mode, or FirstDay to FirstDay
            // plus six days in week mode (seven days in total). Otherwise it shows the month name
            // and year, upper-cased, in the current culture.
            if (scheduler.Mode == Mode.DAY)
                dtpDatum.Tag = scheduler.DayScheduler.CurrentDay.ToShortDateString();
            else if (scheduler.Mode == Mode.WEEK)
                dtpDatum.Tag = $"{scheduler.WeekScheduler.FirstDay.ToShortDateString()} - {scheduler.WeekScheduler.FirstDay.AddDays(6).ToShortDateString()}";
            else
                dtpDatum.Tag = scheduler.MonthScheduler.CurrentMonth.ToString("MMMM yyyy", System.Globalization.CultureInfo.CurrentCulture).ToUpper();

            // Runs last so the picker shows the date the label was built from.
            dtpDatum.SelectedDate = scheduler.SelectedDate;

        }
        #endregion --- POMOCNÉ METODY ---
    }
    #endregion TŘÍDA Kalendar
}
