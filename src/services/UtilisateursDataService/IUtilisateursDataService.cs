/*
 * Contract for reading, removing and adding users, each returned as a Task so callers can await
 * it.
 */
using VeraxShield.modele.utilisateurs;

namespace VeraxShield.services.UtilisateursDataService
{
    public interface IUtilisateursDataService
    {
        Task<List<Utilisateur>> getAllUtilisateurs();
        Task SupprimerUtilisateur(Utilisateur u);
        Task AjouterUtilisateur(Utilisateur u);
    }
}
