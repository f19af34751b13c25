/*
 * Declares the empty I_AdyenGui interface and a message-string delegate.
 */
namespace AdyenLib
{
	public interface I_AdyenGui
	{
	}
}

namespace SertronikLib
{
	public delegate void MessageFromSertronicHandler(string Message);
}
