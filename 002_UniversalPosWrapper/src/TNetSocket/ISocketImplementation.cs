/*
 * Contract for a socket transport sending one XML request and filling the XML answer, with result
 * code, text, request command, byte counters, destination and timeout.
 */
using System.Xml;

namespace TNetSocket
{
    public interface ISocketImplementation
    {
        long BytesReceived { get; set; }
        long BytesSend { get; set; }
        string DestinationIp { get; set; }
        int DestinationPort { get; set; }
        double TimeOut { get; set; }

        void ResetSocket();
        bool SendReceiveTelegramm(XmlDocument AnfrageXml, ref XmlDocument AnswerXml, out int ResultCode, out string ResultText, out string RequestCommand);
    }
}
