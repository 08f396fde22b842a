/*
 * Each datarate member's integer value equals its bit rate, so casting Baud_19200 to int yields
 * 19200 directly.
 */
using System.ComponentModel.DataAnnotations;

namespace Zenmelor.Communication
{
    public enum Transceiver_Datarates
    {
        [Display(Description = "9600 bit/s")]
        Baud_9600 = 9600,
        [Display(Description = "19200 bit/s")]
        Baud_19200 = 19200,
        [Display(Description = "38400 bit/s")]
        Baud_38400 = 38400,
    }
}
