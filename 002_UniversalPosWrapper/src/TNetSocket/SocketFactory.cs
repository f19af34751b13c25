/*
 * Each method builds a fresh instance of one socket implementation and returns it as
 * ISocketImplementation, so callers can choose a transport without naming the concrete class.
 */
using System.Security.Cryptography.X509Certificates;

namespace TNetSocket;

public static class SocketFactory
{
	public static ISocketImplementation CreateOldSocket()
	{
		return new OldSocketClass();
	}

	public static ISocketImplementation CreateNewSocket()
	{
		return new NewSocketClass();
	}

	public static ISocketImplementation CreateIPV6Socket()
	{
		return new IPV6SocketClass();
	}

	public static ISocketImplementation CreateRawSocket()
	{
        return new RawSocket();
	}

	public static ISocketImplementation CreateHttpBridge()
	{
		return new HttpBridge();
	}

	public static ISocketImplementation CreateIPV6AsyncSocket()
	{
		return new IPV6AsyncClass();
	}
}
