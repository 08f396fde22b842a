/*
 * Names the kinds of values a curve can carry, from time through torque, angle, DMS and click
 * readings to state and custom data, each with a Display description label.
 */
using System.ComponentModel.DataAnnotations;

namespace Zenmelor.Data
{
    public enum CurveDataType
    {
        [Display(Description = "DateTime")] DateTime, //0
        [Display(Description = "Time")] Time, //1
        
        /// <summary>
        /// Values are implicit, so inserting a member above here shifts every later number: Torque
        /// would move off 2 and the trailing index comments would no longer match.
        /// </summary>
        [Display(Description = "Torque")] Torque, //2
        [Display(Description = "Torque (peak)")] Torque_Max, //3
        [Display(Description = "Torque (click)")] Torque_Click, //4
        [Display(Description = "Angle")] Angle, //5
        [Display(Description = "Angle (peak)")] Angle_Max, //6
        [Display(Description = "Angle (click)")] Angle_Click, //7
        [Display(Description = "DMS1")] DMS1, //8
        [Display(Description = "DMS2")] DMS2, //9
        [Display(Description = "Click")] Click, //10
        
        [Display(Description = "State")] State, //11
        [Display(Description = "Custom")] Custom, //12
    }
}
