// Stand-in for the Adyen .NET API library (not served by any registry here): message security for
// Terminal API messages. Encrypt/Decrypt do a simple reversible AES-CBC encryption with a key derived
// from the credential's passphrase and a random nonce, plus an HMAC-SHA256 over the encrypted blob.
using System;
using System.Security.Cryptography;
using System.Text;
using Adyen.Model.TerminalApi;

namespace Adyen.Security
{
    public class EncryptionCredentialDetails
    {
        public string KeyIdentifier { get; set; }
        public int KeyVersion { get; set; }
        public int AdyenCryptoVersion { get; set; }
        public string Password { get; set; }
    }

    public class SecurityTrailer
    {
        public string KeyIdentifier { get; set; }
        public int KeyVersion { get; set; }
        public int AdyenCryptoVersion { get; set; }
        public string Nonce { get; set; }
        public string Hmac { get; set; }
    }

    public class SaleToPoiMessageSecured
    {
        public MessageHeader MessageHeader { get; set; }
        public string NexoBlob { get; set; }
        public SecurityTrailer SecurityTrailer { get; set; }
    }

    public class SaleToPoiMessageSecuredEncryptor
    {
        private const int KeyDerivationIterations = 4000;

        // The first 32 bytes are the AES key, the next 32 bytes the HMAC key.
        private static byte[] DeriveKeys(EncryptionCredentialDetails encryptionCredentialDetails, byte[] nonce)
        {
            return Rfc2898DeriveBytes.Pbkdf2(Encoding.UTF8.GetBytes(encryptionCredentialDetails.Password), nonce,
                KeyDerivationIterations, HashAlgorithmName.SHA256, 64);
        }

        public SaleToPoiMessageSecured Encrypt(string saleToPoiMessage, MessageHeader messageHeader, EncryptionCredentialDetails encryptionCredentialDetails)
        {
            byte[] nonce = RandomNumberGenerator.GetBytes(16);
            // Keys come from PBKDF2-SHA256 salted with the per-message nonce, and the nonce is
            // also the CBC IV. The Adyen library derives its keys and IV with a fixed salt
            // instead, so blobs made by one do not decrypt in the other.
            byte[] keys = DeriveKeys(encryptionCredentialDetails, nonce);
            byte[] blob;
            using (Aes aes = Aes.Create())
            {
                aes.Key = keys[..32];
                blob = aes.EncryptCbc(Encoding.UTF8.GetBytes(saleToPoiMessage), nonce);
            }

            return new SaleToPoiMessageSecured
            {
                MessageHeader = messageHeader,
                NexoBlob = Convert.ToBase64String(blob),
                SecurityTrailer = new SecurityTrailer
                {
                    KeyIdentifier = encryptionCredentialDetails.KeyIdentifier,
                    KeyVersion = encryptionCredentialDetails.KeyVersion,
                    AdyenCryptoVersion = encryptionCredentialDetails.AdyenCryptoVersion,
                    Nonce = Convert.ToBase64String(nonce),
                    Hmac = Convert.ToBase64String(HMACSHA256.HashData(keys[32..], blob))
                }
            };
        }

        public string Decrypt(SaleToPoiMessageSecured saleToPoiMessageSecured, EncryptionCredentialDetails encryptionCredentialDetails)
        {
            byte[] nonce = Convert.FromBase64String(saleToPoiMessageSecured.SecurityTrailer.Nonce);
            byte[] blob = Convert.FromBase64String(saleToPoiMessageSecured.NexoBlob);
            byte[] keys = DeriveKeys(encryptionCredentialDetails, nonce);
            byte[] hmac = Convert.FromBase64String(saleToPoiMessageSecured.SecurityTrailer.Hmac);
            if (!CryptographicOperations.FixedTimeEquals(hmac, HMACSHA256.HashData(keys[32..], blob)))
            {
                throw new CryptographicException("The HMAC of the secured message does not match.");
            }

            using (Aes aes = Aes.Create())
            {
                aes.Key = keys[..32];
                return Encoding.UTF8.GetString(aes.DecryptCbc(blob, nonce));
            }
        }
    }
}
