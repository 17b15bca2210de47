using System;
using Codes.BarCodes;
using Xunit;

namespace Tests.Codes
{
    public class BarCodeTests
    {
        [Fact]
        public void CheckSumWeighsEveryOtherDigitFromTheEndByThree()
        {
            Assert.Equal(0, BarCodeFactory.GetCheckSum("1234567"));
            Assert.Throws<ArgumentException>(() => BarCodeFactory.GetCheckSum("12A4"));
        }
    }
}
