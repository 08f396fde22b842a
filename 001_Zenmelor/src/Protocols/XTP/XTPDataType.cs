/*
 * Message kinds numbered 0 to 3: data, acknowledgement, keep-alive and event.
 */
namespace Zenmelor.Protocols.XTP
{
    public enum XTPDataType { DATA, ACK, KEEPALIVE, EVENT }
}
