/*
 * Lists Ethernet speed and duplex choices valued 0 to 4, each with a Display description holding a
 * short code such as "100full", separate from the member name and integer value.
 */
using System.ComponentModel.DataAnnotations;

namespace Zenmelor.Communication
{
    public enum Technology
    {
        [Display(Description = "auto")]
        Automatic = 0,
        [Display(Description = "10half")]
        ETH_10BASE_T_Half_Duplex = 1,
        [Display(Description = "10full")]
        ETH_10BASE_T_Full_Duplex = 2,
        [Display(Description = "100half")]
        ETH_100BASE_TX_Half_Duplex = 3,
        [Display(Description = "100full")]
        ETH_100BASE_TX_Full_Duplex = 4,
    }
}
