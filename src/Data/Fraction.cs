/*
 * Fraction is a value type with a long numerator and a denominator that the constructor keeps
 * positive. It is built from integers, text or a double, the last through continued fractions, and
 * is used through operators. The private Jmenovatel reads a zero denominator as 1, so the
 * operators, comparison and ToString all treat the default value as 0/1. A static helper also
 * splits a trailing share such as "1/2" off the parts of a parsed line.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;

namespace SVJManazer.Data
{
    /// <summary>
    /// Zlomek pro podíly na domě a na jednotce a pro hlasy. Sčítání ponechává společného
    /// jmenovatele (25/1000 + 25/1000 = 50/1000), takže součet podílů domu zůstává v tisícinách;
    /// násobení a dělení výsledek krátí. Výchozí hodnota (0/0) se počítá jako nula.
    /// </summary>
    public struct Fraction
    {
        /// <summary>
        /// A whole number n becomes n/1; the implicit conversion from long also goes through here.
        /// </summary>
        public Fraction(long cislo) : this(cislo, 1)
        {
        }

        /// <summary>
        /// The sign always moves to the numerator, so (1, -2) gives -1/2 and (-3, -4) gives 3/4. A
        /// zero denominator throws before any field is set.
        /// </summary>
        public Fraction(long citatel, long jmenovatel)
        {
            if (jmenovatel == 0)
            {
                throw new FractionException("Jmenovatel zlomku nesmí být nula.", new DivideByZeroException());
            }
            Numerator = jmenovatel < 0 ? -citatel : citatel;
            Denominator = Math.Abs(jmenovatel);
        }

        /// <summary>Text "3/40", "-1/2" nebo celé číslo "1"; mezery kolem čísel nevadí.</summary>
        public Fraction(string text)
        {
            // Only the numerator may carry a minus, and the denominator group has no sign, so
            // "1/-2" fails the match. Null text is matched as empty and fails too.
            Match shoda = Regex.Match(text ?? string.Empty, @"^\s*(-?\d+)\s*(?:/\s*(\d+)\s*)?$");
            try
            {
                if (!shoda.Success)
                {
                    throw new FormatException($"\"{text}\" není zlomek.");
                }
                // A value too large for long makes long.Parse throw, and that exception is wrapped
                // below. "3/0" does match, but the two-argument constructor then throws a
                // FractionException, which the filter passes on unwrapped.
                this = new Fraction(long.Parse(shoda.Groups[1].Value, CultureInfo.InvariantCulture),
                    shoda.Groups[2].Success ? long.Parse(shoda.Groups[2].Value, CultureInfo.InvariantCulture) : 1);
            }
            catch (Exception ex) when (!(ex is FractionException))
            {
                throw new FractionException($"Text \"{text}\" nelze převést na zlomek.", ex);
            }
        }

        public long Numerator { get; set; }

        public long Denominator { get; set; }

        private long Jmenovatel => Denominator == 0 ? 1 : Denominator;

        public double ToDouble() => (double)Numerator / Jmenovatel;

        /// <summary>
        /// For example, 1/40 with two places gives 2.50 percent; the decimal separator and the
        /// percent sign's placement follow CurrentCulture.
        /// </summary>
        public string ToPercent(int pocetDesetinnychMist) => ToDouble().ToString("P" + pocetDesetinnychMist, CultureInfo.CurrentCulture);

        public override string ToString() => $"{Numerator}/{Jmenovatel}";

        /// <summary>
        /// Odtrhne podíl (např. "1/2") z konce poslední části řádku vlastníka; když tam není, vezme
        /// ho z následujícího řádku, pokud ten obsahuje jen zlomek. Bez podílu je podíl 1/1.
        /// </summary>
        public static string[] VyjmiZlomekZPosledniCasti(string[] casti, string dalsiRadek, out Fraction podil)
        {
            // The share defaults to 1/1 and stays so when neither place holds a fraction,
            // including for null or empty parts.
            podil = new Fraction(1);
            if (casti == null || casti.Length == 0)
            {
                return casti;
            }
            // The fraction must stand at the end, after the start of the text or whitespace.
            // "Novák 1/2" matches at the space and leaves "Novák", while digits glued to a word,
            // as in "byt1/2", do not match.
            var vzor = new Regex(@"(?:^|\s)(\d+\s*/\s*\d+)\s*$");
            Match shoda = vzor.Match(casti[casti.Length - 1]);
            if (shoda.Success)
            {
                podil = new Fraction(shoda.Groups[1].Value);
                // The last element of the caller's array is shortened in place. If it held only
                // the fraction it becomes empty, and the filter on the next line drops it,
                // returning a new, shorter array.
                casti[casti.Length - 1] = casti[casti.Length - 1].Substring(0, shoda.Index).Trim();
                return casti.Where(c => !string.IsNullOrWhiteSpace(c)).ToArray();
            }
            // The next line must contain nothing but the fraction. In that case the same array is
            // returned unchanged.
            shoda = Regex.Match(dalsiRadek ?? string.Empty, @"^\s*(\d+\s*/\s*\d+)\s*$");
            if (shoda.Success)
            {
                podil = new Fraction(shoda.Groups[1].Value);
            }
            return casti;
        }

        /// <summary>
        /// Euclid's algorithm on absolute values. For (12, 18) the pairs go 18,12 then 12,6 then
        /// 6,0, giving 6. When both inputs are zero it returns 1, so callers can always divide by
        /// the result.
        /// </summary>
        private static long NejvetsiSpolecnyDelitel(long a, long b)
        {
            a = Math.Abs(a);
            b = Math.Abs(b);
            while (b != 0)
            {
                long zbytek = a % b;
                a = b;
                b = zbytek;
            }
            return a == 0 ? 1 : a;
        }

        /// <summary>
        /// Divides both numbers by their greatest common divisor; the constructor then moves any
        /// sign to the numerator.
        /// </summary>
        private static Fraction Zkrat(long citatel, long jmenovatel)
        {
            long delitel = NejvetsiSpolecnyDelitel(citatel, jmenovatel);
            return new Fraction(citatel / delitel, jmenovatel / delitel);
        }

        public static Fraction operator +(Fraction a, Fraction b)
        {
            // Takes the least common multiple of the denominators, dividing before multiplying.
            // For 1/4 + 1/6 that is 4 / 2 × 6 = 12, and the sum is (3 + 2)/12 = 5/12.
            long jmenovatel = a.Jmenovatel / NejvetsiSpolecnyDelitel(a.Jmenovatel, b.Jmenovatel) * b.Jmenovatel;
            return new Fraction(a.Numerator * (jmenovatel / a.Jmenovatel) + b.Numerator * (jmenovatel / b.Jmenovatel), jmenovatel);
        }

        public static Fraction operator *(Fraction a, Fraction b)
        {
            // Cross-cancelling before multiplying keeps the products small. For 2/3 × 3/4, d1 = 2
            // and d2 = 3, so the result is (1·1)/(1·2) = 1/2; Zkrat then reduces anything left.
            long d1 = NejvetsiSpolecnyDelitel(a.Numerator, b.Jmenovatel);
            long d2 = NejvetsiSpolecnyDelitel(b.Numerator, a.Jmenovatel);
            return Zkrat(a.Numerator / d1 * (b.Numerator / d2), a.Jmenovatel / d2 * (b.Jmenovatel / d1));
        }

        /// <summary>Podíl z ničeho (dělení nulou, např. když nikdo nehlasoval) je nula.</summary>
        public static Fraction operator /(Fraction a, Fraction b)
        {
            if (b.Numerator == 0)
            {
                return new Fraction(0);
            }
            // Multiplies by the reciprocal, and the constructor moves a negative divisor's sign
            // up. For example, 1/2 ÷ -1/3 becomes 1/2 × -3/1 = -3/2.
            return a * new Fraction(b.Jmenovatel, b.Numerator);
        }

        /// <summary>
        /// Cross-multiplication compares values, not forms: 1/2 equals 50/100 because 1·100 equals
        /// 50·2.
        /// </summary>
        public static bool operator ==(Fraction a, Fraction b) => a.Numerator * b.Jmenovatel == b.Numerator * a.Jmenovatel;

        public static bool operator !=(Fraction a, Fraction b) => !(a == b);

        public override bool Equals(object obj) => obj is Fraction f && this == f;

        public override int GetHashCode()
        {
            // Hashing the reduced form gives equal values, such as 1/2 and 50/100, one hash code,
            // which matches the equality above.
            Fraction zkraceny = Zkrat(Numerator, Jmenovatel);
            return zkraceny.Numerator.GetHashCode() ^ zkraceny.Denominator.GetHashCode();
        }

        public static implicit operator Fraction(long cislo) => new Fraction(cislo);

        /// <summary>
        /// Desetinné číslo se převede řetězovým zlomkem na nejjednodušší zlomek, který se od něj
        /// liší o méně než 1e-7; kvórum 0,6 uložené jako float tak dá přesně 3/5.
        /// </summary>
        public static implicit operator Fraction(double cislo)
        {
            if (double.IsNaN(cislo) || double.IsInfinity(cislo))
            {
                throw new FractionException($"Číslo {cislo} nelze převést na zlomek.", new ArgumentOutOfRangeException(nameof(cislo)));
            }
            // p and q hold the last two convergents, seeded as 0/1 and 1/0. For 0.6 the whole
            // parts 0, 1, 1, 2 give 0/1, 1/1, 1/2 and then 3/5, which is within 1e-7, so the loop
            // stops.
            long p0 = 0, q0 = 1, p1 = 1, q1 = 0;
            double zbytek = Math.Abs(cislo);
            // The loop runs at most 40 steps. A remainder under 1e-12 also ends it, so an input of
            // 0 stops at once with 0/1.
            for (int i = 0; i < 40; i++)
            {
                long cela = (long)Math.Floor(zbytek);
                long p2 = cela * p1 + p0, q2 = cela * q1 + q0;
                p0 = p1; q0 = q1; p1 = p2; q1 = q2;
                double rozdil = zbytek - cela;
                if (Math.Abs(Math.Abs(cislo) - (double)p1 / q1) < 1e-7 || rozdil < 1e-12)
                {
                    break;
                }
                zbytek = 1 / rozdil;
            }
            // The search ran on the absolute value, so the sign goes back on the numerator here.
            return new Fraction(cislo < 0 ? -p1 : p1, q1);
        }

        public static explicit operator double(Fraction zlomek) => zlomek.ToDouble();

        public static explicit operator string(Fraction zlomek) => zlomek.ToString();
    }
}
