/*
 * Checks the POS client's telegram helpers against hand-written XML. The open-table builder must
 * place the device id, a telegram id and the command's parameters under
 * fortythreedataexchange/universalpos. The answer evaluator turns the number of result elements
 * into a code, a text and a command. ConfigurationClass must read typed settings from its sections
 * and give -1 when a key is absent.
 */
using System.Xml;
using UniversalPosReloaded;
using Xunit;

namespace OrderClient.Tests.PosClient
{
    public class TelegramTests
    {
        /// <summary>
        /// Parses a literal so each test can feed a hand-made answer; LoadXml throws on malformed
        /// text, which fails the test instead of hiding the mistake.
        /// </summary>
        static XmlDocument Xml(string text)
        {
            var document = new XmlDocument();
            document.LoadXml(text);
            return document;
        }

        [Fact]
        public void RequestCarriesDeviceCommandAndParameters()
        {
            XmlDocument request = UniversalPosWrapper.TelegrammBuilder.BuildOpenTableTelegramm(1235, 12, 3);
            var universalpos = (XmlElement)request.SelectSingleNode("/fortythreedataexchange/universalpos");
            Assert.Equal("1235", universalpos.GetAttribute("deviceid"));
            // The telegram id only has to be non-empty, because the test does not pin its value.
            Assert.NotEqual("", universalpos.GetAttribute("telegramid"));
            var command = (XmlElement)universalpos.SelectSingleNode("command[@name='opentable']/parameters");
            Assert.Equal("12", command.GetAttribute("tableno"));
            Assert.Equal("3", command.GetAttribute("partyno"));
        }

        [Theory]
        [InlineData("<result code='7' text='unknown' command='opentable'/>", 7, "unknown", "opentable")]
        [InlineData("", -1, "No result in Answer XML", "")]
        [InlineData("<result code='0'/><result code='0'/>", -2, "More than one Result: 2", "")]
        public void AnswerNeedsExactlyOneResult(string results, int code, string text, string command)
        {
            XmlDocument answer = Xml("<fortythreedataexchange><universalpos deviceid='1'>" + results + "</universalpos></fortythreedataexchange>");
            // Both values start at something the evaluator never returns, so each case proves they
            // were overwritten: one result copies its code, text and command, none gives -1, and
            // two give -2 with the count in the text.
            int resultCode = 99;
            string resultText = "";
            UniversalPosWrapper.TelegrammBuilder.EvalueResultTag(answer, ref resultCode, ref resultText, out string requestCommand);
            Assert.Equal(code, resultCode);
            Assert.Equal(text, resultText);
            Assert.Equal(command, requestCommand);
        }

        [Fact]
        public void ConfigurationReadsSectionsAndFallsBackWithoutKey()
        {
            XmlDocument answer = Xml("<configuration><devicesettings><data key='printerwidth' value='48'/><data key='merchantcopies' value='x'/></devicesettings><setting><data key='webshopactive' value='1'/></setting></configuration>");
            var configuration = new ConfigurationClass(answer.DocumentElement);
            Assert.Equal(48, configuration.GetPrinterWidth());
            // A non-numeric merchantcopies value reads as 1, while the absent customer copies key
            // reads as -1, so these two fallbacks differ.
            Assert.Equal(1, configuration.GetMerchantCopies());
            Assert.Equal(-1, configuration.GetCustomerCopies());
            Assert.True(configuration.WebShopActive());
            // A configuration with no sections still constructs, and every lookup gives -1.
            Assert.Equal(-1, new ConfigurationClass(Xml("<configuration/>").DocumentElement).GetPrinterWidth());
        }
    }
}
