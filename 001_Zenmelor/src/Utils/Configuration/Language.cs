using System.ComponentModel.DataAnnotations;

namespace Zenmelor.Utils.Configuration
{
    /// <summary>
    /// Languages of the configuration texts, described by the code the XML files use.
    /// </summary>
    public enum Language
    {
        /// <summary>
        /// Renaming a member leaves the file code alone; only the Description has to match what the
        /// XML files contain.
        /// </summary>
        [Display(Description = "de")] Deutsch,
        [Display(Description = "en")] English,
        [Display(Description = "fr")] French,
        [Display(Description = "es")] Spanish,
        [Display(Description = "it")] Italian,
        [Display(Description = "sv")] Swedish
    }
}
