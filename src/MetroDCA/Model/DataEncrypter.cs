using System;
using System.Text;

namespace Obrefen.Printers.Extensions.MetroDCA.Model
{
    class DataEncrypter
    {
        /// <summary>
        /// The key wraps every 30 characters, so index 30 reuses 'p' where a strict 'pkde' cycle
        /// would give 'd'. Changing this constant's length or content changes output for existing
        /// encrypted data.
        /// </summary>
        private const string OBREFEN_SIMPLE_1_ENCRYPTION_STRING = "pkdepkdepkdepkdepkdepkdepkdepk";

        /// <summary>
        /// Apply a basic 'Obrefen Simple 1' encryption i.e. XOR with 'pkde' repeated over and over
        /// </summary>
        public static string EncryptStringWithObrefenSimple1(string unencryptedString)
        {
            string encryptedString = "";

            // implemenet the Obrefen 'Simple1' encryption
            for (int i = 0; i < unencryptedString.Length; i++) {
                char encChar = (char)((int)unencryptedString[i] ^ (int)OBREFEN_SIMPLE_1_ENCRYPTION_STRING[i % OBREFEN_SIMPLE_1_ENCRYPTION_STRING.Length]);
                encryptedString += encChar;
            }

            return encryptedString;
        }

        /// <summary>
        /// Apply a basic 'Obrefen Simple 1' decryption i.e. XOR with 'pkde' repeated over and over
        /// </summary>
        public static string DecryptStringWithObrefenSimple1(string encryptedString)
        {
            // XOR with the same key twice restores the input, so decryption reuses encryption.
            return EncryptStringWithObrefenSimple1(encryptedString);
        }

        public static string Base64EncodeUnicodeString(string s)
        {
            // UTF-16 little-endian; decoding must use the same encoding.
            byte[] stringBytes = System.Text.Encoding.Unicode.GetBytes(s);
            string base64string = Convert.ToBase64String(stringBytes);

            return base64string;
        }

        public static string Base64DecodeUnicodeString(string s)
        {
            byte[] stringBytes = Convert.FromBase64String(s);
            string decodedString = System.Text.Encoding.Unicode.GetString(stringBytes, 0, stringBytes.Length);

            return decodedString;
        }
    }
}
