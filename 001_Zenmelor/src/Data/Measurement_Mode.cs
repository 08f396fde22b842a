/*
 * Measurement modes keep gapped explicit values 0, 1, 8 and 99, each paired with a short code as
 * its description.
 */
using System.ComponentModel.DataAnnotations;

namespace Zenmelor.Data
{
    public enum Measurement_Mode
    {
        [Display(Description = "M0")]
        TorqueAngle = 0,
        [Display(Description = "M1")]
        Torque = 1,
        [Display(Description = "M8")]
        Angle = 8,
	    [Display(Description = "S2")]
        Simulation = 99,
    }
}
