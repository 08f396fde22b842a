/*
 * Enums for sensor type, component type and component function in the SeeQ model.
 */
namespace Zenmelor.SeeQ
{
    public enum ESensorType
    {
        TSENSOR,
        COMBISENSOR
    }

    public enum EComponentType
    {
        HEATINGCOMPONENT
    }

    public enum EComponentFunction
    {
        SINK,
        SOURCE
    }
}
