/*
 * Ciselniky holds the application's fixed lookup lists (code lists), each a List of entries that
 * carry a Guid Id and a label. Every list starts empty. NadefinujZakladniCiselniky fills the
 * default entries, and three of the getters (revision types, revision categories and service
 * types) fill their list on first use if it is still empty. Single entries are found by a linear
 * search on Id. The list getters hand out the live lists, so every caller shares and can change
 * the same entries.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Documents;

namespace SVJManazer.Data
{
    /// <summary>
    /// Entries keep their insertion order, and the getters return them in that order.
    /// </summary>
    public class Ciselniky
    {
        /// <summary>
        /// Every list is created empty rather than left null, so the Id lookups and the Count
        /// checks in the lazy getters work before anything is filled.
        /// </summary>
        public Ciselniky()
        {
            TypyJednotek = new List<TypJednotky>();
            TypyVazeb = new List<TypVazby>();
            TypyRevizi = new List<TypRevize>();
            TypyUkolu = new List<TypUkolu>();
            TypyOdectu = new List<TypOdectu>();
            TypyJednotekOdectu = new List<TypJednotkyOdectu>();
            TypyRozuctovani = new List<TypRozuctovani>();
			KategorieRevizi = new List<KategorieRevize>();
			TypySluzeb = new List<TypSluzby>();
        }

        /// <summary>
        /// The setters are public, so a whole list can be replaced from outside, and the lookups
        /// below then search whatever list is assigned.
        /// </summary>
        public List<TypJednotky> TypyJednotek { get; set; }
        public List<TypVazby> TypyVazeb { get; set; }
        public List<TypRevize> TypyRevizi { get; set; }
		public List<KategorieRevize> KategorieRevizi { get; set; }
		public List<TypUkolu> TypyUkolu { get; set; }
        public List<TypOdectu> TypyOdectu { get; set; }
        public List<TypJednotkyOdectu> TypyJednotekOdectu { get; set; }
        public List<TypRozuctovani> TypyRozuctovani { get; set; }
        public List<TypSluzby> TypySluzeb { get; set; }

        /// <summary>
        /// Each Vrat...(Guid) lookup scans its list from the start and returns the first entry
        /// whose Id matches. If two entries share an Id, the later one is never returned, and an
        /// unknown Id gives the type's default value.
        /// </summary>
        public TypJednotky VratTypJednotek(Guid id)
        {
            return TypyJednotek.FirstOrDefault(tj => { return tj.Id == id; });
        }
        /// <summary>
        /// Returns the stored list itself, not a copy. This getter has no lazy fill, so the list
        /// stays empty until NadefinujZakladniCiselniky runs or a list is assigned.
        /// </summary>
        public List<TypJednotky> VratVsechnyTypyJednotek()
        {
            return TypyJednotek;
        }
        public TypVazby VratTypVazby(Guid id)
        {
            return TypyVazeb.FirstOrDefault(tv => { return tv.Id == id; });
        }
        public List<TypVazby> VratVsechnyTypyVazeb()
        {
            return TypyVazeb;
        }
        public TypRevize VratTypRevize(Guid id)
        {
            return TypyRevizi.FirstOrDefault(tj => { return tj.Id == id; });
        }

        /// <summary>
        /// Fills on first use only: if the list holds any entry, including ones assigned through
        /// the setter, it is returned unchanged and the defaults are not added.
        /// </summary>
        public List<TypRevize> VratVsechnyTypyRevizi()
        {
            if (TypyRevizi.Count == 0)
            {
                NaplnTypyRevizi();
            }
            return TypyRevizi;
        }
		public KategorieRevize VratKategoriiRevize(Guid id)
		{
			return KategorieRevizi.FirstOrDefault(tj => { return tj.Id == id; });
		}

		/// <summary>
		/// Same lazy pattern as the revision types: an empty list is refilled with the fixed
		/// categories, and a non-empty one is returned as is.
		/// </summary>
		public List<KategorieRevize> VratVsechnyKategorieRevize()
		{
			if (KategorieRevizi.Count == 0)
			{
				NaplnKategorieRevizi();
			}
			return KategorieRevizi;
		}
		public TypUkolu VratTypUkolu(Guid id)
        {
            return TypyUkolu.FirstOrDefault(tj => { return tj.Id == id; });
        }

        public List<TypUkolu> VratVsechnyTypyUkolu()
        {
            return TypyUkolu;
        }

        public TypOdectu VratTypOdectu(Guid id)
        {
            return TypyOdectu.FirstOrDefault(tj => { return tj.Id == id; });
        }

        public List<TypOdectu> VratVsechnyTypyOdectu()
        {
            return TypyOdectu;
        }
        public TypJednotkyOdectu VratTypJednotkyOdectu(Guid id)
        {
            return TypyJednotekOdectu.FirstOrDefault(tj => { return tj.Id == id; });
        }

        public List<TypJednotkyOdectu> VratVsechnyTypyJednotekOdectu()
        {
            return TypyJednotekOdectu;
        }
        public TypRozuctovani VratTypRozuctovani(Guid id)
        {
            return TypyRozuctovani.FirstOrDefault(tj => { return tj.Id == id; });
        }

        public List<TypRozuctovani> VratVsechnyTypyRozuctovani()
        {
            return TypyRozuctovani;
        }

        public TypSluzby VratTypSluzeb(Guid id)
        {
            return TypySluzeb.FirstOrDefault(tj => { return tj.Id == id; });
        }

        /// <summary>
        /// An empty service list is repopulated here, so callers never receive an empty service
        /// list from this getter.
        /// </summary>
        public List<TypSluzby> VratVsechnyTypySluzeb()
        {
            if (TypySluzeb.Count == 0)
            {
                NaplnTypySluzeb();
            }
            return TypySluzeb;
        }

        /// <summary>
        /// Appends the default entries to six of the lists, then rebuilds the service types and
        /// revision categories. Revision types are not filled here; VratVsechnyTypyRevizi fills
        /// them when they are first requested. Each call adds the appended entries again, so a
        /// second call leaves two copies of each, while the two rebuilt lists always end up holding
        /// exactly one set.
        /// </summary>
        public void NadefinujZakladniCiselniky()
        {
            // The Ids are fixed literals rather than Guid.NewGuid(), so the same entry gets the
            // same Id on every run and stored references to it can be resolved. The fourth group
            // differs per list, for example 0001 here and 0002 for the binding types, and the last
            // group numbers the entries.
            TypyJednotek.Add(new TypJednotky(Guid.Parse("00000000-0000-0000-0001-000000000001"), "byt", true, false));
            TypyJednotek.Add(new TypJednotky(Guid.Parse("00000000-0000-0000-0001-000000000002"), "jiný nebytový prostor", false, false));
            TypyJednotek.Add(new TypJednotky(Guid.Parse("00000000-0000-0000-0001-000000000003"), "garáž", false, true));
            TypyJednotek.Add(new TypJednotky(Guid.Parse("00000000-0000-0000-0001-000000000004"), "dílna nebo provozovna", false, false));
            TypyJednotek.Add(new TypJednotky(Guid.Parse("00000000-0000-0000-0001-000000000005"), "rozestavěná jednotka", false, false));
            TypyJednotek.Add(new TypJednotky(Guid.Parse("00000000-0000-0000-0001-000000000006"), "ateliér", false, false));
            TypyJednotek.Add(new TypJednotky(Guid.Parse("00000000-0000-0000-0001-000000000007"), "skupina bytů", false, false));
            TypyJednotek.Add(new TypJednotky(Guid.Parse("00000000-0000-0000-0001-000000000008"), "skupina nebytových prostorů", false, false));
            TypyJednotek.Add(new TypJednotky(Guid.Parse("00000000-0000-0000-0001-000000000009"), "skupina bytů a nebytových prostorů", false, false));
            // Among the binding types, only the first entry passes true for the constructor's
            // flag.
            TypyVazeb.Add(new TypVazby(Guid.Parse("00000000-0000-0000-0002-000000000001"), "vlastník", true));
            TypyVazeb.Add(new TypVazby(Guid.Parse("00000000-0000-0000-0002-000000000002"), "zástupce vlastníka", false));
            TypyVazeb.Add(new TypVazby(Guid.Parse("00000000-0000-0000-0002-000000000003"), "spolubydlící", false));
            TypyVazeb.Add(new TypVazby(Guid.Parse("00000000-0000-0000-0002-000000000004"), "nájemník", false));
            TypyVazeb.Add(new TypVazby(Guid.Parse("00000000-0000-0000-0002-000000000005"), "výlučné užívání", false));
            TypyVazeb.Add(new TypVazby(Guid.Parse("00000000-0000-0000-0002-000000000006"), "správce majetku", false));
            TypyVazeb.Add(new TypVazby(Guid.Parse("00000000-0000-0000-0002-000000000007"), "vlastník nezapsaný v KN", false));
			TypyUkolu.Add(new TypUkolu(Guid.Parse("00000000-0000-0000-0004-000000000001"), "úkol"));
            TypyUkolu.Add(new TypUkolu(Guid.Parse("00000000-0000-0000-0004-000000000002"), "závada"));
            TypyUkolu.Add(new TypUkolu(Guid.Parse("00000000-0000-0000-0004-000000000003"), "reklamace"));
            TypyOdectu.Add(new TypOdectu(Guid.Parse("00000000-0000-0000-0005-000000000001"), "SV"));
            TypyOdectu.Add(new TypOdectu(Guid.Parse("00000000-0000-0000-0005-000000000002"), "TUV"));
            TypyOdectu.Add(new TypOdectu(Guid.Parse("00000000-0000-0000-0005-000000000003"), "teplo"));
            TypyOdectu.Add(new TypOdectu(Guid.Parse("00000000-0000-0000-0005-000000000004"), "plyn"));
            TypyOdectu.Add(new TypOdectu(Guid.Parse("00000000-0000-0000-0005-000000000005"), "elektřina"));
            TypyJednotekOdectu.Add(new TypJednotkyOdectu(Guid.Parse("00000000-0000-0000-0006-000000000001"), "m3"));
            TypyJednotekOdectu.Add(new TypJednotkyOdectu(Guid.Parse("00000000-0000-0000-0006-000000000002"), "kWh"));
            TypyJednotekOdectu.Add(new TypJednotkyOdectu(Guid.Parse("00000000-0000-0000-0006-000000000003"), "GJ"));
            TypyRozuctovani.Add(new TypRozuctovani(Guid.Parse("00000000-0000-0000-0007-000000000001"), "podle naměřeného odběru"));
            TypyRozuctovani.Add(new TypRozuctovani(Guid.Parse("00000000-0000-0000-0007-000000000002"), "podle podílu na domě"));
            TypyRozuctovani.Add(new TypRozuctovani(Guid.Parse("00000000-0000-0000-0007-000000000003"), "podle podlahové plochy"));
            TypyRozuctovani.Add(new TypRozuctovani(Guid.Parse("00000000-0000-0000-0007-000000000004"), "podle vytápěné plochy"));
            TypyRozuctovani.Add(new TypRozuctovani(Guid.Parse("00000000-0000-0000-0007-000000000005"), "podle započtené plochy"));
            TypyRozuctovani.Add(new TypRozuctovani(Guid.Parse("00000000-0000-0000-0007-000000000006"), "na každý byt stejně"));
            // These two helpers clear their lists before adding, unlike the Add calls above.
            NaplnTypySluzeb();
			NaplnKategorieRevizi();
        }

        /// <summary>
        /// Clearing first makes the result exactly these fifteen entries, whatever the list held
        /// before.
        /// </summary>
        private void NaplnTypySluzeb()
        {
            TypySluzeb.Clear();
            TypySluzeb.Add(new TypSluzby(Guid.Parse("00000000-0000-0000-0008-000000000001"), "elektro"));
            TypySluzeb.Add(new TypSluzby(Guid.Parse("00000000-0000-0000-0008-000000000002"), "voda"));
            TypySluzeb.Add(new TypSluzby(Guid.Parse("00000000-0000-0000-0008-000000000003"), "kanalizace"));
            TypySluzeb.Add(new TypSluzby(Guid.Parse("00000000-0000-0000-0008-000000000004"), "teplo"));
            TypySluzeb.Add(new TypSluzby(Guid.Parse("00000000-0000-0000-0008-000000000005"), "plyn"));
            TypySluzeb.Add(new TypSluzby(Guid.Parse("00000000-0000-0000-0008-000000000006"), "výtah"));
            TypySluzeb.Add(new TypSluzby(Guid.Parse("00000000-0000-0000-0008-000000000007"), "garáž"));
            TypySluzeb.Add(new TypSluzby(Guid.Parse("00000000-0000-0000-0008-000000000008"), "zeleň"));
            TypySluzeb.Add(new TypSluzby(Guid.Parse("00000000-0000-0000-0008-000000000009"), "pojištění"));
            TypySluzeb.Add(new TypSluzby(Guid.Parse("00000000-0000-0000-0008-000000000010"), "úklid"));
            TypySluzeb.Add(new TypSluzby(Guid.Parse("00000000-0000-0000-0008-000000000011"), "telekomunikace"));
            TypySluzeb.Add(new TypSluzby(Guid.Parse("00000000-0000-0000-0008-000000000012"), "zámečnictví"));
            TypySluzeb.Add(new TypSluzby(Guid.Parse("00000000-0000-0000-0008-000000000013"), "deratizace"));
            TypySluzeb.Add(new TypSluzby(Guid.Parse("00000000-0000-0000-0008-000000000014"), "revize"));
            TypySluzeb.Add(new TypSluzby(Guid.Parse("00000000-0000-0000-0008-000000000015"), "ostatní"));
        }

		/// <summary>
		/// Rebuilds the eleven fixed revision categories, replacing any previous content.
		/// </summary>
		private void NaplnKategorieRevizi()
		{
			KategorieRevizi.Clear();
			KategorieRevizi.Add(new KategorieRevize(Guid.Parse("00000000-0000-0000-0009-000000000001"), "ostatní"));
			KategorieRevizi.Add(new KategorieRevize(Guid.Parse("00000000-0000-0000-0009-000000000002"), "elektrická zařízení"));
			KategorieRevizi.Add(new KategorieRevize(Guid.Parse("00000000-0000-0000-0009-000000000003"), "požární bezpečnost"));
			KategorieRevizi.Add(new KategorieRevize(Guid.Parse("00000000-0000-0000-0009-000000000004"), "zdvíhací zařízení"));
			KategorieRevizi.Add(new KategorieRevize(Guid.Parse("00000000-0000-0000-0009-000000000005"), "plynová zařízení"));
			KategorieRevizi.Add(new KategorieRevize(Guid.Parse("00000000-0000-0000-0009-000000000006"), "tlaková zařízení"));
			KategorieRevizi.Add(new KategorieRevize(Guid.Parse("00000000-0000-0000-0009-000000000007"), "spalinové cesty"));
			KategorieRevizi.Add(new KategorieRevize(Guid.Parse("00000000-0000-0000-0009-000000000008"), "kotelna/OPS"));
			KategorieRevizi.Add(new KategorieRevize(Guid.Parse("00000000-0000-0000-0009-000000000009"), "měřiče"));
			KategorieRevizi.Add(new KategorieRevize(Guid.Parse("00000000-0000-0000-0009-000000000010"), "strojní zařízení"));
			KategorieRevizi.Add(new KategorieRevize(Guid.Parse("00000000-0000-0000-0009-000000000011"), "deratizace a dezinsekce"));
		}

		/// <summary>
		/// Rebuilds the four fixed revision types. The only caller is VratVsechnyTypyRevizi, and
		/// only when the list is empty.
		/// </summary>
		private void NaplnTypyRevizi()
        {
            TypyRevizi.Clear();
            TypyRevizi.Add(new TypRevize(Guid.Parse("00000000-0000-0000-0003-000000000001"), "povinná revize"));
            TypyRevizi.Add(new TypRevize(Guid.Parse("00000000-0000-0000-0003-000000000002"), "kontrola"));
            TypyRevizi.Add(new TypRevize(Guid.Parse("00000000-0000-0000-0003-000000000003"), "údržba"));
            TypyRevizi.Add(new TypRevize(Guid.Parse("00000000-0000-0000-0003-000000000004"), "jiná opakující se činnost"));
        }
    }
}
