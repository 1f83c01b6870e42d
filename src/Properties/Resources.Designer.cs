namespace SVJManazer.Properties {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class Resources {
        private static global::System.Resources.ResourceManager resourceMan;
        private static global::System.Globalization.CultureInfo resourceCulture;
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("SVJManazer.Properties.Resources", typeof(Resources).Assembly);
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
        public static System.Drawing.Bitmap ceskaposta {
            get {
                object obj = ResourceManager.GetObject("ceskaposta", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        public static System.Drawing.Bitmap favicon1 {
            get {
                object obj = ResourceManager.GetObject("favicon1", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        public static System.Drawing.Bitmap info {
            get {
                object obj = ResourceManager.GetObject("info", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        public static string Kod_modulu_integrace_ir {
            get {
                return ResourceManager.GetString("Kod_modulu_integrace_ir", resourceCulture);
            }
        }
        public static string Kod_modulu_jednotky {
            get {
                return ResourceManager.GetString("Kod_modulu_jednotky", resourceCulture);
            }
        }
        public static string Kod_modulu_kontrola_kn {
            get {
                return ResourceManager.GetString("Kod_modulu_kontrola_kn", resourceCulture);
            }
        }
        public static string Kod_modulu_majetek {
            get {
                return ResourceManager.GetString("Kod_modulu_majetek", resourceCulture);
            }
        }
        public static string Kod_modulu_mapky_pater {
            get {
                return ResourceManager.GetString("Kod_modulu_mapky_pater", resourceCulture);
            }
        }
        public static string Kod_modulu_novyzaklad {
            get {
                return ResourceManager.GetString("Kod_modulu_novyzaklad", resourceCulture);
            }
        }
        public static string Kod_modulu_osoby {
            get {
                return ResourceManager.GetString("Kod_modulu_osoby", resourceCulture);
            }
        }
        public static string Kod_modulu_pokladna {
            get {
                return ResourceManager.GetString("Kod_modulu_pokladna", resourceCulture);
            }
        }
        public static string Kod_modulu_revize {
            get {
                return ResourceManager.GetString("Kod_modulu_revize", resourceCulture);
            }
        }
        public static string Kod_modulu_shromazdeni {
            get {
                return ResourceManager.GetString("Kod_modulu_shromazdeni", resourceCulture);
            }
        }
        public static string Kod_modulu_sluzby {
            get {
                return ResourceManager.GetString("Kod_modulu_sluzby", resourceCulture);
            }
        }
        public static string Kod_modulu_soudy {
            get {
                return ResourceManager.GetString("Kod_modulu_soudy", resourceCulture);
            }
        }
        public static string Kod_modulu_svj {
            get {
                return ResourceManager.GetString("Kod_modulu_svj", resourceCulture);
            }
        }
        public static string Kod_modulu_tisk {
            get {
                return ResourceManager.GetString("Kod_modulu_tisk", resourceCulture);
            }
        }
        public static string Kod_modulu_zaklad {
            get {
                return ResourceManager.GetString("Kod_modulu_zaklad", resourceCulture);
            }
        }
        public static string Kod_modulu_zavady {
            get {
                return ResourceManager.GetString("Kod_modulu_zavady", resourceCulture);
            }
        }
        public static string Nazev_modulu_integrace_ir {
            get {
                return ResourceManager.GetString("Nazev_modulu_integrace_ir", resourceCulture);
            }
        }
        public static string Nazev_modulu_jednotky {
            get {
                return ResourceManager.GetString("Nazev_modulu_jednotky", resourceCulture);
            }
        }
        public static string Nazev_modulu_kontrola_kn {
            get {
                return ResourceManager.GetString("Nazev_modulu_kontrola_kn", resourceCulture);
            }
        }
        public static string Nazev_modulu_majetek {
            get {
                return ResourceManager.GetString("Nazev_modulu_majetek", resourceCulture);
            }
        }
        public static string Nazev_modulu_mapky_pater {
            get {
                return ResourceManager.GetString("Nazev_modulu_mapky_pater", resourceCulture);
            }
        }
        public static string Nazev_modulu_novyzaklad {
            get {
                return ResourceManager.GetString("Nazev_modulu_novyzaklad", resourceCulture);
            }
        }
        public static string Nazev_modulu_osoby {
            get {
                return ResourceManager.GetString("Nazev_modulu_osoby", resourceCulture);
            }
        }
        public static string Nazev_modulu_pokladna {
            get {
                return ResourceManager.GetString("Nazev_modulu_pokladna", resourceCulture);
            }
        }
        public static string Nazev_modulu_revize {
            get {
                return ResourceManager.GetString("Nazev_modulu_revize", resourceCulture);
            }
        }
        public static string Nazev_modulu_shromazdeni {
            get {
                return ResourceManager.GetString("Nazev_modulu_shromazdeni", resourceCulture);
            }
        }
        public static string Nazev_modulu_sluzby {
            get {
                return ResourceManager.GetString("Nazev_modulu_sluzby", resourceCulture);
            }
        }
        public static string Nazev_modulu_soudy {
            get {
                return ResourceManager.GetString("Nazev_modulu_soudy", resourceCulture);
            }
        }
        public static string Nazev_modulu_svj {
            get {
                return ResourceManager.GetString("Nazev_modulu_svj", resourceCulture);
            }
        }
        public static string Nazev_modulu_tisk {
            get {
                return ResourceManager.GetString("Nazev_modulu_tisk", resourceCulture);
            }
        }
        public static string Nazev_modulu_zaklad {
            get {
                return ResourceManager.GetString("Nazev_modulu_zaklad", resourceCulture);
            }
        }
        public static string Nazev_modulu_zavady {
            get {
                return ResourceManager.GetString("Nazev_modulu_zavady", resourceCulture);
            }
        }
        public static byte[] Postovni_podaci_arch {
            get {
                object obj = ResourceManager.GetObject("Postovni_podaci_arch", resourceCulture);
                return ((byte[])(obj));
            }
        }
        public static System.Drawing.Bitmap silueta_mesta2 {
            get {
                object obj = ResourceManager.GetObject("silueta_mesta2", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
    }
}
