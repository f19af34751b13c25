/*
 * Adds a Message event, typed by SertronikLib's handler delegate, to I_AdyenGui.
 */
namespace AdyenLib
{
	public interface I_AdyenSertronikGui : I_AdyenGui
	{
		event SertronikLib.MessageFromSertronicHandler Message;
	}
}
