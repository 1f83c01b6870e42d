/*
 * Holds the list of application users, which is serialized, and the logged-in user, which is not.
 * Registration rejects a login that already exists, ignoring case, and then saves through
 * Databaze.UlozDataDoUzivatele. Login verification compares logins exactly and records the match
 * in VybranyUzivatel. Failures are reported to the user through message boxes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Windows;
using System.Xml.Serialization;

namespace SVJManazer.Data
{
    /// <summary>
    /// Tato třída slouží jako evidence uživatelů
    /// </summary>
    public class Uzivatele
    {
        #region Nastaveni pro uzivatele

        public Uzivatele()
        {
            VsichniUzivatele = new List<Uzivatel>();
        }

        public List<Uzivatel> VsichniUzivatele { get; set; }      //seznam všech uživatelů

        [XmlIgnore]
        public Uzivatel VybranyUzivatel { get; set; }       // vybraný uživatel, který je přihlášen

        #endregion

        #region Metody
        public bool UlozUzivatele(Uzivatel uzivatel)
        {
            if (ExistujeStejny(uzivatel.Login))
            {
                MessageBox.Show("Nového uživatele nelze uložit, protože se jeho uživatelské jméno shoduje s již existujícím uživatelem.", "Duplicitní uživatelské jméno", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                return false;
            }
            VsichniUzivatele.Add(uzivatel);
            Databaze.UlozDataDoUzivatele();
            return true;
        }

        public bool NajdiAOverUzivatele(string login, string heslo)
        {
            // Cleared first so that a failed attempt leaves no user logged in.
            VybranyUzivatel = null;

            foreach (Uzivatel uzivatel in VsichniUzivatele)
            {
                // The first user with this exact login decides the outcome. A wrong password ends
                // the search without trying later entries.
                if (uzivatel.Login == login)
                {
                    if (uzivatel.PorovnejHeslo(heslo))
                    {
                        VybranyUzivatel = uzivatel;
                        return true;
                    }
                    MessageBox.Show("Zadané heslo nesouhlasí s uživatelským jménem!", "Chybné heslo", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                    return false;
                }
            }
            MessageBox.Show("Uživatel zadaného jména nebyl nalezen!", "Chybný uživatel", MessageBoxButton.OK, MessageBoxImage.Exclamation);
            return false;
        }

        public bool ExistujeStejny(string login)
        {
            // The comparison ignores case, so Admin and admin count as the same login.
            if (VsichniUzivatele.Any(u => u.Login.ToLower() == login.ToLower()))
            {
                return true;
            }

            return false;
        }

        public void SmazatUzivatele(Uzivatel uzivatel)
        {
            // Matches on the exact login and removes every such entry. The change is not saved
            // here.
            VsichniUzivatele.RemoveAll(u => u.Login == uzivatel.Login);
        }

        #endregion
    }
}
