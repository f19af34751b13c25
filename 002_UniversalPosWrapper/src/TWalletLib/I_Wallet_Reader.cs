/*
 * Declares two member-less interfaces, I_Wallet_Reader and I_UUID_Reader, usable only as type
 * markers.
 */
namespace TWalletLib
{
	public interface I_Wallet_Reader
	{
	}

	public interface I_UUID_Reader
	{
	}
}
