/*
 * Each format type pairs a Name key with a printf-style placeholder; Precise_Hex is 1 and Hex 3,
 * and both number types share %d.
 */
using System.ComponentModel.DataAnnotations;

namespace Zenmelor.Utils.Configuration
{
    public enum ArgumentFormatType
    {
        [Display(Name = "PRECISENUMBER", Description = "%d")] Precise_Number = 0,
        [Display(Name = "PRECISEHEX", Description = "%x")] Precise_Hex,
        [Display(Name = "NUMBER", Description = "%d")] Number = 2,
        [Display(Name = "HEX", Description = "%x")] Hex,
        [Display(Name = "STRING", Description = "%s")] String,
        [Display(Name = "LIST", Description = "%l")] List,
        [Display(Name = "COLOR", Description = "%c")] Color
    }
}
