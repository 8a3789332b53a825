/*
 * Contract for a public key that checks signatures against data and encrypts byte arrays.
 */
namespace Mediachase.Licensing
{
	interface IPublicKey
	{
		bool Verify(byte[] data, byte[] signature);
		byte[] Encrypt(byte[] data);
	}
}
