/*
 * Torque units numbered 0 to 5 from Nm; each member carries an upper-case Display Name key such as
 * MU_NM and a Description holding the unit symbol.
 */
using System.ComponentModel.DataAnnotations;

namespace Zenmelor.Data
{
    public enum Measuring_Unit
    {
        [Display(Name = "MU_NM", Description = "Nm")] Nm=0,
        [Display(Name = "MU_LBFFT", Description = "lbf.ft")] lbfft,
        [Display(Name = "MU_LBFIN", Description = "lbf.in")] lbfin,
        [Display(Name = "MU_OZFIN", Description = "ozf.in")] ozfin,
        [Display(Name = "MU_KGFCM", Description = "kgf.cm")] kgfcm,
        [Display(Name = "MU_KGFM", Description = "kgf.m")] kgfm,
    }
}
