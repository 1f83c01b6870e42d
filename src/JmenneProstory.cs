// Namespaces that some files import and that hold no types of their own.
namespace SVJManazer.Data.DetailOsoby { }
namespace SVJManazer.Data.Kontrola { }
namespace SVJManazer.Funkce { }
namespace SVJManazer.Library { }
namespace SVJManazer.Utility { }
namespace SVJManazer.SettingsDialog { }
