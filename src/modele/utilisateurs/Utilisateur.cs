/*
 * Plain user record; the JSON service treats Pseudo alone as a user's identity when removing.
 */
namespace VeraxShield.modele.utilisateurs
{
    public class Utilisateur
    {
        public string Pseudo { get; set; }
        public string Prenom { get; set; }
        public string Nom { get; set; }
        public bool IsBan { get; set; }
    }
}
