/*
 * Expects FormatPhoneNumber to strip spaces, dashes and brackets. Turkish numbers written bare,
 * with 0 or with 90 become +90 plus ten digits, and a +1 number keeps its code.
 */
using WMessage.Services;
using Xunit;

namespace WMessage.Tests
{
    public class PhoneNumberServiceTests
    {
        [Theory]
        [InlineData("555 111 22 33", "+905551112233")]
        [InlineData("0555-111-2233", "+905551112233")]
        [InlineData("90 555 111 22 33", "+905551112233")]
        [InlineData("+1 (202) 555-0147", "+12025550147")]
        public void NumaraKurallaraGoreBicimlenir(string girilen, string beklenen)
        {
            Assert.Equal(beklenen, new PhoneNumberService().FormatPhoneNumber(girilen));
        }
    }
}
