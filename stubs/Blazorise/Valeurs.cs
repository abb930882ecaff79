// Stand-in for Blazorise, which no registry here serves: the values VeraxShield names.
namespace Blazorise
{
    public enum Color { Primary, Secondary, Success, Danger }

    public enum TextColor { Success }

    public enum Size { Small }

    internal static class Classes
    {
        /// <summary>The CSS suffix of a value: Color.Success gives "success".</summary>
        public static string Classe(this Enum valeur) => valeur.ToString().ToLowerInvariant();
    }
}
