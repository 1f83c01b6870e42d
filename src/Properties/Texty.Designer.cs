namespace SVJManazer.Properties {
   
   
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class Texty {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Texty() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("SVJManazer.Properties.Texty", typeof(Texty).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        public static string About_Email {
            get {
                return ResourceManager.GetString("About_Email", resourceCulture);
            }
        }
        
        public static string About_Verze {
            get {
                return ResourceManager.GetString("About_Verze", resourceCulture);
            }
        }
        
        public static string About_Web {
            get {
                return ResourceManager.GetString("About_Web", resourceCulture);
            }
        }
        
        public static string AktivaceLicence_AktivaceLicence {
            get {
                return ResourceManager.GetString("AktivaceLicence_AktivaceLicence", resourceCulture);
            }
        }
        
        public static string AktivaceLicence_Aktivovat {
            get {
                return ResourceManager.GetString("AktivaceLicence_Aktivovat", resourceCulture);
            }
        }
        
        public static string AktivaceLicence_LicencniKlicJeUrcenPro {
            get {
                return ResourceManager.GetString("AktivaceLicence_LicencniKlicJeUrcenPro", resourceCulture);
            }
        }
        
        public static string AktivaceLicence_LicencniKlicNeplatnyZkuzteToZnovu {
            get {
                return ResourceManager.GetString("AktivaceLicence_LicencniKlicNeplatnyZkuzteToZnovu", resourceCulture);
            }
        }
        
        public static string AktivaceLicence_PlatnostLicencnihoKliceDo {
            get {
                return ResourceManager.GetString("AktivaceLicence_PlatnostLicencnihoKliceDo", resourceCulture);
            }
        }
        
        public static string AktivaceLicence_VlozitZeSchranky {
            get {
                return ResourceManager.GetString("AktivaceLicence_VlozitZeSchranky", resourceCulture);
            }
        }
        
        public static string AktivaceLicence_VlozteVasLicencniKlic {
            get {
                return ResourceManager.GetString("AktivaceLicence_VlozteVasLicencniKlic", resourceCulture);
            }
        }
        
        public static string AktivaceLicence_VPripadeProblemuKontaktujteTechnickouPodporu {
            get {
                return ResourceManager.GetString("AktivaceLicence_VPripadeProblemuKontaktujteTechnickouPodporu", resourceCulture);
            }
        }
        
        public static string AktivaceLicence_ZavritProgram {
            get {
                return ResourceManager.GetString("AktivaceLicence_ZavritProgram", resourceCulture);
            }
        }
        
        public static string IR_DalsichDesetStranek {
            get {
                return ResourceManager.GetString("IR_DalsichDesetStranek", resourceCulture);
            }
        }
        
        public static string IR_DalsichDesetStranek_Text {
            get {
                return ResourceManager.GetString("IR_DalsichDesetStranek_Text", resourceCulture);
            }
        }
        
        public static string IR_KontrolaViceOsob {
            get {
                return ResourceManager.GetString("IR_KontrolaViceOsob", resourceCulture);
            }
        }
        
        public static string IR_KontrolaViceOsob_Text {
            get {
                return ResourceManager.GetString("IR_KontrolaViceOsob_Text", resourceCulture);
            }
        }
        
        public static string IR_ZobrazitTakeUkoncene {
            get {
                return ResourceManager.GetString("IR_ZobrazitTakeUkoncene", resourceCulture);
            }
        }
        
        public static string IR_ZobrazitTakeUkoncene_Text {
            get {
                return ResourceManager.GetString("IR_ZobrazitTakeUkoncene_Text", resourceCulture);
            }
        }
        
        public static string MainWindow_CopyrightBezRoku {
            get {
                return ResourceManager.GetString("MainWindow_CopyrightBezRoku", resourceCulture);
            }
        }
        
        public static string MainWindow_ModulDum {
            get {
                return ResourceManager.GetString("MainWindow_ModulDum", resourceCulture);
            }
        }
        
        public static string MainWindow_ModulJednotky {
            get {
                return ResourceManager.GetString("MainWindow_ModulJednotky", resourceCulture);
            }
        }
        
        public static string MainWindow_ModulNastaveni {
            get {
                return ResourceManager.GetString("MainWindow_ModulNastaveni", resourceCulture);
            }
        }
        
        public static string MainWindow_ModulOsoby {
            get {
                return ResourceManager.GetString("MainWindow_ModulOsoby", resourceCulture);
            }
        }
        
        public static string MainWindow_ModulPatra {
            get {
                return ResourceManager.GetString("MainWindow_ModulPatra", resourceCulture);
            }
        }
        
        public static string MainWindow_ModulPokladna {
            get {
                return ResourceManager.GetString("MainWindow_ModulPokladna", resourceCulture);
            }
        }
        
        public static string MainWindow_ModulRevize {
            get {
                return ResourceManager.GetString("MainWindow_ModulRevize", resourceCulture);
            }
        }
        
        public static string MainWindow_ModulShromazdeni {
            get {
                return ResourceManager.GetString("MainWindow_ModulShromazdeni", resourceCulture);
            }
        }
        
        public static string MainWindow_ModulZavady {
            get {
                return ResourceManager.GetString("MainWindow_ModulZavady", resourceCulture);
            }
        }
        
        public static string MessageBox_ChybaCiselniku {
            get {
                return ResourceManager.GetString("MessageBox_ChybaCiselniku", resourceCulture);
            }
        }
        
        public static string MessageBox_ChybaDatabaze {
            get {
                return ResourceManager.GetString("MessageBox_ChybaDatabaze", resourceCulture);
            }
        }
        
        public static string MessageBox_ChybaNacitaniCiselniku_NelzeNacist_Text {
            get {
                return ResourceManager.GetString("MessageBox_ChybaNacitaniCiselniku_NelzeNacist_Text", resourceCulture);
            }
        }
        
        public static string MessageBox_ChybaNacitaniCiselniku_Poskozen_Text {
            get {
                return ResourceManager.GetString("MessageBox_ChybaNacitaniCiselniku_Poskozen_Text", resourceCulture);
            }
        }
        
        public static string MessageBox_ChybaNacitaniDatabaze_Text {
            get {
                return ResourceManager.GetString("MessageBox_ChybaNacitaniDatabaze_Text", resourceCulture);
            }
        }
        
        public static string MessageBox_ChybaNacitaniUzivatelu_Text {
            get {
                return ResourceManager.GetString("MessageBox_ChybaNacitaniUzivatelu_Text", resourceCulture);
            }
        }
        
        public static string MessageBox_ChybaUkladaniDatabaze_Text {
            get {
                return ResourceManager.GetString("MessageBox_ChybaUkladaniDatabaze_Text", resourceCulture);
            }
        }
        
        public static string MessageBox_DatabazeZmenena {
            get {
                return ResourceManager.GetString("MessageBox_DatabazeZmenena", resourceCulture);
            }
        }
        
        public static string MessageBox_DatabazeZmenena_Text {
            get {
                return ResourceManager.GetString("MessageBox_DatabazeZmenena_Text", resourceCulture);
            }
        }
        
        public static string MessageBox_NalezenaPodobnaJednotka {
            get {
                return ResourceManager.GetString("MessageBox_NalezenaPodobnaJednotka", resourceCulture);
            }
        }
        
        public static string MessageBox_NalezenaPodobnaJednotka_Text {
            get {
                return ResourceManager.GetString("MessageBox_NalezenaPodobnaJednotka_Text", resourceCulture);
            }
        }
        
        public static string MessageBox_NalezenaPodobnaOsoba {
            get {
                return ResourceManager.GetString("MessageBox_NalezenaPodobnaOsoba", resourceCulture);
            }
        }
        
        public static string MessageBox_NalezenaPodobnaOsoba_Text {
            get {
                return ResourceManager.GetString("MessageBox_NalezenaPodobnaOsoba_Text", resourceCulture);
            }
        }
        
        public static string MessageBox_NalezenaPodobnaVazba {
            get {
                return ResourceManager.GetString("MessageBox_NalezenaPodobnaVazba", resourceCulture);
            }
        }
        
        public static string MessageBox_NalezenaPodobnaVazba_Text {
            get {
                return ResourceManager.GetString("MessageBox_NalezenaPodobnaVazba_Text", resourceCulture);
            }
        }
        
        public static string ModulDum_AdresaDomu {
            get {
                return ResourceManager.GetString("ModulDum_AdresaDomu", resourceCulture);
            }
        }
        
        public static string ModulDum_DatumDokonceni {
            get {
                return ResourceManager.GetString("ModulDum_DatumDokonceni", resourceCulture);
            }
        }
        
        public static string ModulDum_DetailDomuVKN {
            get {
                return ResourceManager.GetString("ModulDum_DetailDomuVKN", resourceCulture);
            }
        }
        
        public static string ModulDum_IcoSVJ {
            get {
                return ResourceManager.GetString("ModulDum_IcoSVJ", resourceCulture);
            }
        }
        
        public static string ModulDum_Jednotky_StringFormat {
            get {
                return ResourceManager.GetString("ModulDum_Jednotky_StringFormat", resourceCulture);
            }
        }
        
        public static string ModulDum_KontrolaZmenVIR {
            get {
                return ResourceManager.GetString("ModulDum_KontrolaZmenVIR", resourceCulture);
            }
        }
        
        public static string ModulDum_KontrolaZmenVIRToolTip {
            get {
                return ResourceManager.GetString("ModulDum_KontrolaZmenVIRToolTip", resourceCulture);
            }
        }
        
        public static string ModulDum_KontrolaZmenVKN {
            get {
                return ResourceManager.GetString("ModulDum_KontrolaZmenVKN", resourceCulture);
            }
        }
        
        public static string ModulDum_KontrolaZmenVKNToolTip {
            get {
                return ResourceManager.GetString("ModulDum_KontrolaZmenVKNToolTip", resourceCulture);
            }
        }
        
        public static string ModulDum_LV {
            get {
                return ResourceManager.GetString("ModulDum_LV", resourceCulture);
            }
        }
        
        public static string ModulDum_MapaKN {
            get {
                return ResourceManager.GetString("ModulDum_MapaKN", resourceCulture);
            }
        }
        
        public static string ModulDum_Naposledy_StringFormat {
            get {
                return ResourceManager.GetString("ModulDum_Naposledy_StringFormat", resourceCulture);
            }
        }
        
        public static string ModulDum_NazevDomu {
            get {
                return ResourceManager.GetString("ModulDum_NazevDomu", resourceCulture);
            }
        }
        
        public static string ModulDum_NazevSVJ {
            get {
                return ResourceManager.GetString("ModulDum_NazevSVJ", resourceCulture);
            }
        }
        
        public static string ModulDum_Odkazy {
            get {
                return ResourceManager.GetString("ModulDum_Odkazy", resourceCulture);
            }
        }
        
        public static string ModulDum_Parcela {
            get {
                return ResourceManager.GetString("ModulDum_Parcela", resourceCulture);
            }
        }
        
        public static string ModulDum_Plocha {
            get {
                return ResourceManager.GetString("ModulDum_Plocha", resourceCulture);
            }
        }
        
        public static string ModulDum_Plocha_StringFormat {
            get {
                return ResourceManager.GetString("ModulDum_Plocha_StringFormat", resourceCulture);
            }
        }
        
        public static string ModulDum_PocetJednotek {
            get {
                return ResourceManager.GetString("ModulDum_PocetJednotek", resourceCulture);
            }
        }
        
        public static string ModulDum_PocetOsob {
            get {
                return ResourceManager.GetString("ModulDum_PocetOsob", resourceCulture);
            }
        }
        
        public static string ModulDum_Podily {
            get {
                return ResourceManager.GetString("ModulDum_Podily", resourceCulture);
            }
        }
        
        public static string ModulDum_Podily_StringFormat {
            get {
                return ResourceManager.GetString("ModulDum_Podily_StringFormat", resourceCulture);
            }
        }
        
        public static string ModulDum_PosledniZmenaDatabaze {
            get {
                return ResourceManager.GetString("ModulDum_PosledniZmenaDatabaze", resourceCulture);
            }
        }
        
        public static string ModulDum_PredsedaSVJ {
            get {
                return ResourceManager.GetString("ModulDum_PredsedaSVJ", resourceCulture);
            }
        }
        
        public static string ModulDum_SbirkaListinVRejstrikuSVJ {
            get {
                return ResourceManager.GetString("ModulDum_SbirkaListinVRejstrikuSVJ", resourceCulture);
            }
        }
        
        public static string ModulDum_SidloSVJ {
            get {
                return ResourceManager.GetString("ModulDum_SidloSVJ", resourceCulture);
            }
        }
        
        public static string ModulDum_UpravitDum {
            get {
                return ResourceManager.GetString("ModulDum_UpravitDum", resourceCulture);
            }
        }
        
        public static string ModulDum_Uzivatelem {
            get {
                return ResourceManager.GetString("ModulDum_Uzivatelem", resourceCulture);
            }
        }
        
        public static string ModulDum_VEvidenci_StringFormat {
            get {
                return ResourceManager.GetString("ModulDum_VEvidenci_StringFormat", resourceCulture);
            }
        }
        
        public static string ModulDum_VlastnictviVKN {
            get {
                return ResourceManager.GetString("ModulDum_VlastnictviVKN", resourceCulture);
            }
        }
        
        public static string ModulDum_VypisZRejstrikuSVJ {
            get {
                return ResourceManager.GetString("ModulDum_VypisZRejstrikuSVJ", resourceCulture);
            }
        }
        
        public static string ModulInformace_DataZKN {
            get {
                return ResourceManager.GetString("ModulInformace_DataZKN", resourceCulture);
            }
        }
        
        public static string ModulInformace_GDPR {
            get {
                return ResourceManager.GetString("ModulInformace_GDPR", resourceCulture);
            }
        }
        
        public static string ModulJednotky_NazevJednotky {
            get {
                return ResourceManager.GetString("ModulJednotky_NazevJednotky", resourceCulture);
            }
        }
        
        public static string ModulNastaveni_Nastaveni {
            get {
                return ResourceManager.GetString("ModulNastaveni_Nastaveni", resourceCulture);
            }
        }
        
        public static string NazevAplikace {
            get {
                return ResourceManager.GetString("NazevAplikace", resourceCulture);
            }
        }
        
        public static string Nemate_platnou_licenci {
            get {
                return ResourceManager.GetString("Nemate_platnou_licenci", resourceCulture);
            }
        }
        
        public static string Neplatna_licence {
            get {
                return ResourceManager.GetString("Neplatna_licence", resourceCulture);
            }
        }
        
        public static string RadicDatabaze_NeznamyUzivatel {
            get {
                return ResourceManager.GetString("RadicDatabaze_NeznamyUzivatel", resourceCulture);
            }
        }
        
        public static string Rizeni_Probiha {
            get {
                return ResourceManager.GetString("Rizeni_Probiha", resourceCulture);
            }
        }
        
        public static string Rizeni_RizeniByloUkonceno {
            get {
                return ResourceManager.GetString("Rizeni_RizeniByloUkonceno", resourceCulture);
            }
        }
        
        public static string Rizeni_Ukonceno {
            get {
                return ResourceManager.GetString("Rizeni_Ukonceno", resourceCulture);
            }
        }
        
        public static string SJ_DalsichDesetStranek {
            get {
                return ResourceManager.GetString("SJ_DalsichDesetStranek", resourceCulture);
            }
        }
        
        public static string SJ_DalsichDesetStranek_Text {
            get {
                return ResourceManager.GetString("SJ_DalsichDesetStranek_Text", resourceCulture);
            }
        }
        
        public static string SJ_KontrolaViceOsob {
            get {
                return ResourceManager.GetString("SJ_KontrolaViceOsob", resourceCulture);
            }
        }
        
        public static string SJ_KontrolaViceOsob_Text {
            get {
                return ResourceManager.GetString("SJ_KontrolaViceOsob_Text", resourceCulture);
            }
        }
        
        public static string V_pripade_problemu_kontaktujte_podporu {
            get {
                return ResourceManager.GetString("V_pripade_problemu_kontaktujte_podporu", resourceCulture);
            }
        }
        
        public static string Vazba_PlatnostDo {
            get {
                return ResourceManager.GetString("Vazba_PlatnostDo", resourceCulture);
            }
        }
        
        public static string Vazba_PlatnostOd {
            get {
                return ResourceManager.GetString("Vazba_PlatnostOd", resourceCulture);
            }
        }
    }
}
