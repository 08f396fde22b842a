/*
 * Two event-kind enums for curve data; only CurveEventType is public.
 */
namespace Zenmelor.Data
{
    public enum CurveEventType { NewCurve, Dataset, Datapoint_Added, CurveComplete }
    enum CurveDataEventType { Dataset, Header, Footer, Tupel, Detailed, Live, Live_Detailed, DAZ }
}
