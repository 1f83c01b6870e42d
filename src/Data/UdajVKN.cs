/*
 * Holds one value compared between KN and the application: the new value from KN, the original
 * value read from the application object, and whether the new one should be applied. Both values
 * are turned into display strings, and those strings drive the difference check, the visibility
 * and the background colour exposed for WPF binding.
 */
using System;
using System.Collections;
using System.Windows;
using System.Windows.Media;

namespace SVJManazer.Data
{
    /// <summary>
    /// Reprezentace jednoho údaje, který je relevantní pro porovnání mezi KN a aplikací.
    /// </summary>
    public class UdajVKN
    {
        /// <summary>
        /// PouzitNovouHodnotu starts as true, so every value inserted from KN is written to the
        /// object on save unless it is switched off.
        /// </summary>
        public UdajVKN(string nazevProperty, string lidskyNazevProperty, object novaHodnota)
        {
            NazevProperty = nazevProperty;
            LidskyNazevProperty = lidskyNazevProperty;
            NovaHodnota = novaHodnota;

            PouzitNovouHodnotu = true;
        }

        public string NazevProperty { get; set; }
        public string LidskyNazevProperty { get; set; }
        public object NovaHodnota { get; set; }
        /// <summary>
        /// Filled by UdajeOObjektuVKN.NastavExistujiciObjekt from the application object's property
        /// named NazevProperty.
        /// </summary>
        public Object PuvodniHodnota { get; set; }
        public bool PouzitNovouHodnotu { get; set; }
        public bool ZobrazitVzdy { get; set; }

        /// <summary>
        /// Collapsed only when ZobrazitVzdy is false and the rendered new and original strings are
        /// equal.
        /// </summary>
        public Visibility Zobrazit
        {
            get
            {
                if (ZobrazitVzdy) { return Visibility.Visible; }
                else
                {
                    if (!JeUdajRozdilnyVKN()) { return Visibility.Collapsed; }
                    return Visibility.Visible;
                }
            }
        }


        /// <summary>
        /// Red only for ExekuceVKN, Insolvence and Likvidace whose new text is "ano" in any case,
        /// e.g. a bool true renders "Ano", which lowercases to "ano". Every other case is white,
        /// and each get creates a new brush.
        /// </summary>
        public Brush Barva
        {
            get
            {
                if (NazevProperty == "ExekuceVKN" || NazevProperty == "Insolvence" || NazevProperty == "Likvidace")
                {
                    if (NovaHodnotaString.ToLower() == "ano")
                        return new SolidColorBrush(Colors.Red);
                }
                return new SolidColorBrush(Colors.White);
            }
        }

        /// <summary>
        /// Rendering rules: null gives an empty string, TypJednotky gives its Nazev, bool gives
        /// "Ne" or "Ano", a collection joins its items' ToString with ", " (e.g. {"A","B"} gives
        /// "A, B"), and anything else uses ToString.
        /// </summary>
        public string NovaHodnotaString
        {
            get
            {
                if (NovaHodnota == null) { return String.Empty; }
                if (NovaHodnota is TypJednotky) { return (NovaHodnota as TypJednotky).Nazev; }
                if (NovaHodnota is bool) { return ((bool)NovaHodnota == false) ? "Ne" : "Ano"; }
                if (NovaHodnota is ICollection)
                {
                    string text = string.Empty;
                    foreach (var item in NovaHodnota as ICollection)
                    {
                        if (!String.IsNullOrEmpty(text)) { text += ", "; }
                        text += item.ToString();
                    }

                    return text;
                }

                return NovaHodnota.ToString();
            }

            // An edit is stored only while the current new value is a string, so edits to values
            // of other types are dropped.
            set
            {
                if (NovaHodnota is string) { NovaHodnota = value; }
            }
        }

        public string PuvodniHodnotaString
        {
            get
            {
                if (PuvodniHodnota == null) { return String.Empty; }
                if (PuvodniHodnota is TypJednotky) { return (PuvodniHodnota as TypJednotky).Nazev; }
                if (PuvodniHodnota is bool) { return ((bool)PuvodniHodnota == false) ? "Ne" : "Ano"; }
                if (PuvodniHodnota is ICollection)
                {
                    string text = string.Empty;
                    foreach (var item in PuvodniHodnota as ICollection)
                    {
                        if (!String.IsNullOrEmpty(text)) { text += ", "; }
                        text += item.ToString();
                    }

                    return text;
                }

                return PuvodniHodnota.ToString();
            }
        }

        /// <summary>
        /// Compares rendered text rather than raw objects, so a bool true and the string "Ano"
        /// count as equal, as do null and an empty string.
        /// </summary>
        public bool JeUdajRozdilnyVKN()
        {
            return NovaHodnotaString != null && PuvodniHodnotaString != null && NovaHodnotaString != PuvodniHodnotaString;
        }
    }
}
