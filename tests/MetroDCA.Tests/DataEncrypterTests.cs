using Obrefen.Printers.Extensions.MetroDCA.Model;
using Xunit;

namespace MetroDCA.Tests
{
    /// <summary>
    /// The secure-print password decoding that reading the stored password rests on (the
    /// encoding is checked by SecurePrintTests).
    /// </summary>
    public class DataEncrypterTests
    {
        [Fact]
        public void DecryptGivesTheInputBack()
        {
            string input = "0042 pin";

            string encrypted = DataEncrypter.EncryptStringWithObrefenSimple1(input);

            Assert.NotEqual(input, encrypted);
            Assert.Equal(input, DataEncrypter.DecryptStringWithObrefenSimple1(encrypted));
        }
    }
}
