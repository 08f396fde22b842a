/*
 * Length units numbered implicitly, from meter as 0 to inch as 4.
 */
namespace Zenmelor.Data
{
    public enum Measuring_Unit_Length
    {
        meter = 0, centimeter, millimeter, feet, inch
    }
}
