/*
 * Tests ReadCardId by writing a fake card image to a temporary file named by SDTAPI_CARD, then
 * checking the parsed fields or the error message; PortNumber is checked separately.
 */
namespace GarlaZo.Tests
{
    using Comm;
    using System;
    using System.Collections;
    using System.IO;
    using System.Linq;
    using System.Text;
    using Xunit;

    // The tests that set SDTAPI_CARD stay in this one class, so that they don't run at once.
    public class ReadCardIdTests
    {
        private static readonly byte[] Photo = { 0xFF, 0xD8, 0x01, 0x02 };

        private readonly string card = Path.Combine(Path.GetTempPath(), "garlazo-card.bin");

        /// <summary>
        /// xUnit builds a new instance for each test, so every test starts with no card file.
        /// </summary>
        public ReadCardIdTests()
        {
            File.Delete(this.card);
            Environment.SetEnvironmentVariable("SDTAPI_CARD", this.card);
        }

        private void Put(byte[] text, int offset, string value)
        {
            // Fields shorter than their slot leave zero bytes behind, hence the TrimEnd('\0') in
            // the asserts.
            Encoding.GetEncoding("gb2312").GetBytes(value).CopyTo(text, offset);
        }

        [Fact]
        public void ReadsTheCardOnTheReader()
        {
            // 196 bytes: text fields up to 0xc0, then the four photo bytes.
            byte[] text = new byte[0xc0 + Photo.Length];
            this.Put(text, 0x00, "张三");
            this.Put(text, 0x1f, "男");
            this.Put(text, 0x22, "汉");
            // Birthday is stored as yyyyMMdd and expected back as a DateTime.
            this.Put(text, 0x2c, "19900102");
            this.Put(text, 0x35, "北京市东城区");
            this.Put(text, 0x7c, "110101199001021234");
            Photo.CopyTo(text, 0xc0);
            File.WriteAllBytes(this.card, text);

            Hashtable ht;
            Assert.Equal("Success", new IDInterfaceInvoke().ReadCardId("USB1", out ht));
            Assert.Equal("张三", ((string)ht["Name"]).TrimEnd('\0'));
            Assert.Equal("男", ((string)ht["Sex"]).TrimEnd('\0'));
            Assert.Equal("110101199001021234", ((string)ht["CertNo"]).TrimEnd('\0'));
            Assert.Equal(new DateTime(1990, 1, 2), ht["Birthday"]);
            Assert.Equal("北京市东城区", ((string)ht["Address"]).TrimEnd('\0'));
            // Only the first Photo.Length bytes of the returned photo are compared.
            Assert.Equal(Photo, ((byte[])ht["Photo"]).Take(Photo.Length));
        }

        [Fact]
        public void FailsWithNoCardOrAShortCard()
        {
            Hashtable ht;
            Assert.Equal("找卡失败!", Assert.Throws<Exception>(() => new IDInterfaceInvoke().ReadCardId("USB1", out ht)).Message);
            // 0xbf is 191 bytes, one short of the 0xc0 text area.
            File.WriteAllBytes(this.card, new byte[0xbf]);
            Assert.Equal("读卡信息失败！", Assert.Throws<Exception>(() => new IDInterfaceInvoke().ReadCardId("USB1", out ht)).Message);
        }

        [Fact]
        public void MapsPortNames()
        {
            // COM2 gives 2; USB1 gives 1000 + 1 = 1001.
            Assert.Equal(2, new Idport().PortNumber(ShengTypes.Inference, "COM2"));
            Assert.Equal(1001, new Idport().PortNumber(ShengTypes.Inference, "USB1"));
        }
    }
}
