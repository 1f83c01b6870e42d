namespace SVJManazer.Properties {
    /// <summary>
    ///   Třída prostředků se silnými typy pro vyhledávání lokalizovaných řetězců atp.
    /// </summary>
    // Tato třída byla automaticky generována třídou StronglyTypedResourceBuilder,
    // pomocí nástroje jako je ResGen nebo Visual Studio.
    // Chcete-li přidat nebo odebrat člen, upravte soubor .ResX a potom tento soubor znovu spusťte pomocí zadání ResGen
    // s možností /str nebo přestavte sadu Vašich projektů ve Visual Studio.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class Adresy {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Adresy() {
        }
        
        /// <summary>
        ///   Vrací objekt ResourceManager uložený v této třídě.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("SVJManazer.Properties.Adresy", typeof(Adresy).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Přepíše vlastnost CurrentUICulture aktuálního vlákna.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec podobný CestaKSouboruCiselniku.
        /// </summary>
        public static string CestaKSouboruCiselniku {
            get {
                return ResourceManager.GetString("CestaKSouboruCiselniku", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec podobný CestaKSouboruDatabaze.
        /// </summary>
        public static string CestaKSouboruDatabaze {
            get {
                return ResourceManager.GetString("CestaKSouboruDatabaze", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec podobný CestaKSouboruUzivatele.
        /// </summary>
        public static string CestaKSouboruUzivatele {
            get {
                return ResourceManager.GetString("CestaKSouboruUzivatele", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec podobný &lt;input type="checkbox" name="poAktualne" tabindex="1" id="poAktualne" onclick="changeAktualniCheck();" %1 title="Hledat v platných datech" /&gt;.
        /// </summary>
        public static string PrvekIR_Aktualni {
            get {
                return ResourceManager.GetString("PrvekIR_Aktualni", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec podobný &lt;input type="checkbox" name="poAktualne" tabindex="1" id="poAktualne" onclick="changeAktualniUkonceneCheck();" %1 title="Hledat v platných i neplatných datech" /&gt;.
        /// </summary>
        public static string PrvekIR_AktualniIUkoncena {
            get {
                return ResourceManager.GetString("PrvekIR_AktualniIUkoncena", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec podobný Vyhledat.
        /// </summary>
        public static string PrvekKN_btnVyhledat {
            get {
                return ResourceManager.GetString("PrvekKN_btnVyhledat", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec podobný 0.
        /// </summary>
        public static string PrvekKN_checked {
            get {
                return ResourceManager.GetString("PrvekKN_checked", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec podobný PrvotniCislovani.
        /// </summary>
        public static string PrvekKN_druhCislovani_0 {
            get {
                return ResourceManager.GetString("PrvekKN_druhCislovani_0", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec podobný AktualizaceCislovani.
        /// </summary>
        public static string PrvekKN_druhCislovani_1 {
            get {
                return ResourceManager.GetString("PrvekKN_druhCislovani_1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec podobný &lt;select name="poOCast" id="poOCast" tabindex="3" style="width: 15em;"&gt;
        ///                    &lt;option value="" selected=""&gt;-- nevyleno --&lt;/option&gt;
        ///                &lt;/select&gt;.
        /// </summary>
        public static string PrvekKN_listCastObce {
            get {
                return ResourceManager.GetString("PrvekKN_listCastObce", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec podobný &lt;select name="poTb" id="poTb" tabindex="13" style="width: 15em;"&gt;
        ///                 &lt;option value="" selected=""&gt;-- nevyleno --&lt;/option&gt;
        ///             &lt;/select&gt;.
        /// </summary>
        public static string PrvekKN_listTypBudovy {
            get {
                return ResourceManager.GetString("PrvekKN_listTypBudovy", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec podobný &lt;select name="poT" id="poT" tabindex="12" style="width: 15em;"&gt;
        ///                     &lt;option value="" selected=""&gt;-- nevyleno --&lt;/option&gt;
        ///                 &lt;/select&gt;.
        /// </summary>
        public static string PrvekKN_listTypRizeni {
            get {
                return ResourceManager.GetString("PrvekKN_listTypRizeni", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec podobný &lt;input type="text" class="stredni" name="poTxB" id="poTxB" tabindex="10" autocomplete="on" maxlength="15"&gt;.
        /// </summary>
        public static string PrvekKN_txtBudova {
            get {
                return ResourceManager.GetString("PrvekKN_txtBudova", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec podobný &lt;input type="text" class="mini" name="poCisloB" id="poCisloB" tabindex="7" maxlength="5"&gt;.
        /// </summary>
        public static string PrvekKN_txtCislo {
            get {
                return ResourceManager.GetString("PrvekKN_txtCislo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec podobný &lt;input type="text" class="oKu" name="poCislDom" id="poCislDom" tabindex="5" maxlength="6"&gt;.
        /// </summary>
        public static string PrvekKN_txtCisloDomovni {
            get {
                return ResourceManager.GetString("PrvekKN_txtCisloDomovni", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec podobný &lt;input type="text" name="poOCislo" id="poOCislo" tabindex="6" maxlength="5" data-oku=".oKu"&gt;.
        /// </summary>
        public static string PrvekKN_txtCisloOr {
            get {
                return ResourceManager.GetString("PrvekKN_txtCisloOr", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec podobný &lt;input type="text" class="mini" name="pojednotka" id="pojednotka" tabindex="16" maxlength="5" /&gt;.
        /// </summary>
        public static string PrvekKN_txtJednotka {
            get {
                return ResourceManager.GetString("PrvekKN_txtJednotka", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec podobný &lt;input type="text" class="mini" name="poCisloLV" id="poCisloLV" tabindex="2"&gt;.
        /// </summary>
        public static string PrvekKN_txtLV {
            get {
                return ResourceManager.GetString("PrvekKN_txtLV", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec podobný &lt;input type="text" class="mini" name="poCisloParc" id="poCisloParc" tabindex="4" maxlength="5"&gt;.
        /// </summary>
        public static string PrvekKN_txtParcis {
            get {
                return ResourceManager.GetString("PrvekKN_txtParcis", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec podobný &lt;input type="text" class="mini" name="poPod" id="poPod" tabindex="7" maxlength="5"&gt;.
        /// </summary>
        public static string PrvekKN_txtParpod {
            get {
                return ResourceManager.GetString("PrvekKN_txtParpod", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec podobný &lt;input type="text" class="mini" name="poRokB" id="poRokB" tabindex="11" size="5" maxlength="5"&gt;.
        /// </summary>
        public static string PrvekKN_txtRok {
            get {
                return ResourceManager.GetString("PrvekKN_txtRok", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec podobný &lt;select name="poUlice" id="poUlice" tabindex="3" style="width: 15em;"&gt;
        ///                     &lt;option value="" selected=""&gt;-- nevyleno --&lt;/option&gt;
        ///                 &lt;/select&gt;.
        /// </summary>
        public static string PrvekKN_txtUlice {
            get {
                return ResourceManager.GetString("PrvekKN_txtUlice", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec podobný 1.
        /// </summary>
        public static string PrvekKN_unchecked {
            get {
                return ResourceManager.GetString("PrvekKN_unchecked", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec podobný &lt;button type="submit" id="btnObecChange" class="zmenObec"&gt;&lt;i class="fas fa-exchange-alt"&gt;&lt;/i&gt; Zvolit obec nebo obce v Jiném dialogu&lt;/button&gt;.
        /// </summary>
        public static string PrvekKN_vyberObce_btnZmenObec {
            get {
                return ResourceManager.GetString("PrvekKN_vyberObce_btnZmenObec", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec podobný &lt;button type="submit" id="btnObecFind" class="btnObecOnoff btn btn-secondary"&gt;&lt;i class="fas fa-binoculars"&gt;&lt;/i&gt; Hledat v dialogu obce nebo ZSJ&lt;/button&gt;.
        /// </summary>
        public static string PrvekKN_vyberObec_btnObec {
            get {
                return ResourceManager.GetString("PrvekKN_vyberObec_btnObec", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec podobný &lt;button type="submit" id="btnObecChange" class="zmenObec"&gt;&lt;i class="fas fa-exchange-alt"&gt;&lt;/i&gt; Zvolit obec, obec a katastrální území nebo obce a katastrální území v Jiném dialogu&lt;/button&gt;.
        /// </summary>
        public static string PrvekKN_vyberObec_btnZmenObec {
            get {
                return ResourceManager.GetString("PrvekKN_vyberObec_btnZmenObec", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec podobný &lt;img src="Images/iconObec.png" flag="$IMG_OBEC$" id="imgObec" class="imgObecOnoff" alt="Ikona obce" title="Ikona obce" width="14"&gt;.
        /// </summary>
        public static string PrvekKN_vyberObec_imgObec {
            get {
                return ResourceManager.GetString("PrvekKN_vyberObec_imgObec", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec podobný &lt;input type="text" id="txtObec" name="txtObec" class="obecFind form-control" value="$EL_TEMP_OBEC$" autocomplete="on" autofocus="" data-enter="btnObecFind" data-obec="#txtObec"&gt;.
        /// </summary>
        public static string PrvekKN_vyberObec_lblObec {
            get {
                return ResourceManager.GetString("PrvekKN_vyberObec_lblObec", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec podobný &lt;select name="listObce" id="listObce" class="listObce selectpicker" title="Výběr obce z polí txtObec nebo txtObecZSJ" data-live-search="true" data-width="calc(100% - 8px)"&gt;
        ///                            &lt;option value="" data-subtext="" title="" disabled=""&gt;(vyberte obec)&lt;/option&gt;
        ///                        &lt;/select&gt;.
        /// </summary>
        public static string PrvekKN_vyberObec_listObec {
            get {
                return ResourceManager.GetString("PrvekKN_vyberObec_listObec", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec podobný &lt;input type="text" id="hideobec" name="catastrobec" class="f-obec"&gt;.
        /// </summary>
        public static string PrvekKN_vyberObec_txtObec {
            get {
                return ResourceManager.GetString("PrvekKN_vyberObec_txtObec", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec podobný &lt;select name="listKatastru" id="listKatastru" class="listKatastru" title="Výběr katastru z pole výše" data-live-search="true" data-width="calc(100% - 8px)"&gt;
        ///                             &lt;option value="" data-subtext="" title="" disabled="" selected=""&gt;žádná data&lt;/option&gt;
        ///                         &lt;/select&gt;.
        /// </summary>
        public static string PrvekKN_vyberObecKU_vyberKU_imgKU {
            get {
                return ResourceManager.GetString("PrvekKN_vyberObecKU_vyberKU_imgKU", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec podobný &lt;select name="listKatastru" class="listKatastru f-obecKatastr selectpicker" id="listKatastru" title="Výběr katastra z textu výše" data-live-search="true" data-width="calc(100% - 8px)"&gt;
        ///                                 &lt;option value="" data-subtext="" title="" disabled=""&gt;žádná data&lt;/option&gt;
        ///                            &lt;/select&gt;.
        /// </summary>
        public static string PrvekKN_vyberObecKU_vyberKU_listKU {
            get {
                return ResourceManager.GetString("PrvekKN_vyberObecKU_vyberKU_listKU", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec podobný &lt;button type="submit" id="btnObecFind" class="btnObecOnoff btn btn-secondary"&gt;&lt;i class="fas fa-binoculars"&gt;&lt;/i&gt; Hledat v dialogu obce, ZSJ nebo KÚ&lt;/button&gt;.
        /// </summary>
        public static string PrvekKN_vyberObecKU_vyberObec_btnObec {
            get {
                return ResourceManager.GetString("PrvekKN_vyberObecKU_vyberObec_btnObec", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec podobný &lt;button type="submit" id="btnObecChange" class="zmenObec"&gt;&lt;i class="fas fa-exchange-alt"&gt;&lt;/i&gt; Zvolit obec nebo obce, KÚ nebo KÚ v Jiném dialogu&lt;/button&gt;.
        /// </summary>
        public static string PrvekKN_vyberObecKU_vyberObec_btnZmenObec {
            get {
                return ResourceManager.GetString("PrvekKN_vyberObecKU_vyberObec_btnZmenObec", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec podobný &lt;img src="Images/iconObec.png" flag="$IMG_OBEC$" id="imgObec" class="imgObecOnoff" alt="Ikona obce a katastrálního území" title="Ikona obce a katastrálního území" width="14"&gt;.
        /// </summary>
        public static string PrvekKN_vyberObecKU_vyberObec_imgObec {
            get {
                return ResourceManager.GetString("PrvekKN_vyberObecKU_vyberObec_imgObec", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec podobný &lt;select name="listObce" id="listObce" class="listObce selectpicker" title="Výběr obce z polí txtObec nebo txtObecZSJ" data-live-search="true" data-live-search-placeholder="Hledat – alt+1" data-width="calc(100% - 8px)"&gt;
        ///                                &lt;option value="" data-subtext="" title="" disabled=""&gt;(vyberte obec)&lt;/option&gt;
        ///                            &lt;/select&gt;.
        /// </summary>
        public static string PrvekKN_vyberObecKU_vyberObec_listObec {
            get {
                return ResourceManager.GetString("PrvekKN_vyberObecKU_vyberObec_listObec", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec podobný &lt;input type="text" id="txtObec" name="txtObec" class="obecFind form-control" value="$EL_TEMP_OBEC$" autocomplete="on" autofocus="" data-enter="btnObecFind" data-obec="#txtObec" data-ku="#txtKatastralniUzemi"&gt;.
        /// </summary>
        public static string PrvekKN_vyberObecKU_vyberObec_txtObec {
            get {
                return ResourceManager.GetString("PrvekKN_vyberObecKU_vyberObec_txtObec", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec podobný &lt;select name="listPracovist" id="listPracovist" class="listPracovist selectpicker" title="Výběr pracoviště z pole výše" data-live-search="true" data-width="calc(100% - 8px)"&gt;
        ///                                &lt;option value="" data-subtext="" title="" disabled="" selected=""&gt;žádná data&lt;/option&gt;
        ///                            &lt;/select&gt;.
        /// </summary>
        public static string PrvekKN_vyberPracoviste_listPracoviste {
            get {
                return ResourceManager.GetString("PrvekKN_vyberPracoviste_listPracoviste", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec podobný &lt;input type="hidden" value="2" name="poIdentifikator" id="poIdentifikator"&gt;.
        /// </summary>
        public static string PrvekKN_vyberPrihlaseniPodleIdentityObcana {
            get {
                return ResourceManager.GetString("PrvekKN_vyberPrihlaseniPodleIdentityObcana", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec podobný Barvy.
        /// </summary>
        public static string SlozkaBarvy {
            get {
                return ResourceManager.GetString("SlozkaBarvy", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec podobný Dokumenty.
        /// </summary>
        public static string SlozkaDokumenty {
            get {
                return ResourceManager.GetString("SlozkaDokumenty", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec podobný Export.
        /// </summary>
        public static string SlozkaExport {
            get {
                return ResourceManager.GetString("SlozkaExport", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec podobný Hlasování.
        /// </summary>
        public static string SlozkaHlasovani {
            get {
                return ResourceManager.GetString("SlozkaHlasovani", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec podobný Zalohy.
        /// </summary>
        public static string SlozkaZalohy {
            get {
                return ResourceManager.GetString("SlozkaZalohy", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec podobný Zdroje.
        /// </summary>
        public static string SlozkaZdroje {
            get {
                return ResourceManager.GetString("SlozkaZdroje", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec podobný https://ruian.cuzk.cz/.
        /// </summary>
        public static string UrlIR {
            get {
                return ResourceManager.GetString("UrlIR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec podobný https://or.justice.cz/ias/ui/rejstrik-$firma?ico=%1&amp;jenPlatne=VSECHNY.
        /// </summary>
        public static string UrlJustice {
            get {
                return ResourceManager.GetString("UrlJustice", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec podobný http://vdp.cuzk.cz/vdp/ruian/jednotky/rizeni?apst=P|OJ&amp;stat=KN|KSG.
        /// </summary>
        public static string UrlKNJednotka {
            get {
                return ResourceManager.GetString("UrlKNJednotka", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec podobný http://vdp.cuzk.cz/vdp/ruian/vlastnictvikn/rizeni?apst=V|KT|L|P|S&amp;stat=KN|KSG.
        /// </summary>
        public static string UrlKNLV {
            get {
                return ResourceManager.GetString("UrlKNLV", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec podobný http://vdp.cuzk.cz/vdp/ruian/parcelykn/rizeni?apst=P|PP|ZS|BP&amp;stat=KN|KSG.
        /// </summary>
        public static string UrlKNParcela {
            get {
                return ResourceManager.GetString("UrlKNParcela", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec podobný http://vdp.cuzk.cz/vdp/ruian/stavbykn/rizeni?apst=B|ST&amp;stat=KN|KSG.
        /// </summary>
        public static string UrlKNRizeni {
            get {
                return ResourceManager.GetString("UrlKNRizeni", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec podobný http://vdp.cuzk.cz/vdp/ruian/stavbykn/rizeni?apst=D&amp;stat=KN.
        /// </summary>
        public static string UrlKNStavba {
            get {
                return ResourceManager.GetString("UrlKNStavba", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec podobný http://vdp.cuzk.cz/vdp/ruian/uzivatel/prihlaseni.
        /// </summary>
        public static string UrlPrihlaseniDoKN {
            get {
                return ResourceManager.GetString("UrlPrihlaseniDoKN", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Vyhledá lokalizovaný řetězec podobný https://isdp3.mojedatovaschranka.cz/ISDP.Portal.WebApp/Account/Login.
        /// </summary>
        public static string UrlSJ {
            get {
                return ResourceManager.GetString("UrlSJ", resourceCulture);
            }
        }
    }
}
