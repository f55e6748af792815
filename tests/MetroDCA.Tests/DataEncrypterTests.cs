/*
 * Tests DataEncrypter's paired string encoding. The expected text is built by XOR-ing each input
 * char with the key char at the same index, and encrypting then decrypting must give the input
 * back.
 */
using Obrefen.Printers.Extensions.MetroDCA.Model;
using Xunit;

namespace MetroDCA.Tests
{
    /// <summary>
    /// The secure-print password encoding that the save path rests on.
    /// </summary>
    public class DataEncrypterTests
    {
        [Fact]
        public void EncryptXorsWithPkdeRepeated()
        {
            string input = "123456";
            string key = "pkdepk";
            char[] expected = new char[input.Length];
            for (int i = 0; i < input.Length; i++)
            {
                // For example, '1' (0x31) ^ 'p' (0x70) = 0x41, which is 'A'.
                expected[i] = (char)(input[i] ^ key[i]);
            }

            Assert.Equal(new string(expected), DataEncrypter.EncryptStringWithObrefenSimple1(input));
        }

        [Fact]
        public void DecryptGivesTheInputBack()
        {
            string input = "0042 pin";

            string encrypted = DataEncrypter.EncryptStringWithObrefenSimple1(input);

            // This keeps the round trip from passing just because encryption left the text
            // unchanged.
            Assert.NotEqual(input, encrypted);
            Assert.Equal(input, DataEncrypter.DecryptStringWithObrefenSimple1(encrypted));
        }
    }
}
