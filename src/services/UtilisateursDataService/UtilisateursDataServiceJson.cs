/*
 * Serves reads, removals and additions of users against one in-memory list, takes a lock on that
 * list for each of them, and returns tasks that have already completed.
 */
using System.Text.Json;
using VeraxShield.modele.utilisateurs;

namespace VeraxShield.services.UtilisateursDataService
{
    /// <summary>
    /// Users read once from data/utilisateurs.json and held in memory while the server runs.
    /// </summary>
    public class UtilisateursDataServiceJson : IUtilisateursDataService
    {
        /// <summary>
        /// Loaded when the instance is built, so a missing or malformed file fails when the
        /// singleton is first resolved; nothing here writes changes back to the file.
        /// </summary>
        private readonly List<Utilisateur> utilisateurs = JsonSerializer.Deserialize<List<Utilisateur>>(
            File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "data", "utilisateurs.json")));

        public Task<List<Utilisateur>> getAllUtilisateurs()
        {
            lock (utilisateurs)
            {
                // ToList hands out a new list, so callers can iterate it outside the lock; the
                // Utilisateur objects inside it are still shared.
                return Task.FromResult(utilisateurs.ToList());
            }
        }

        public Task SupprimerUtilisateur(Utilisateur u)
        {
            lock (utilisateurs)
            {
                if (u is not null)
                {
                    // Matches on Pseudo, so every entry with that pseudo is removed, even if it is
                    // a different object; a null argument removes nothing.
                    utilisateurs.RemoveAll(existant => existant.Pseudo == u.Pseudo);
                }
            }
            return Task.CompletedTask;
        }

        public Task AjouterUtilisateur(Utilisateur u)
        {
            lock (utilisateurs)
            {
                utilisateurs.Add(u);
            }
            return Task.CompletedTask;
        }
    }
}
