/*
 * Two-value outcome, where IO is 0 and NIO is 1.
 */
namespace Zenmelor.Data
{
    public enum Result
    {
        IO,
        NIO
    }
}
