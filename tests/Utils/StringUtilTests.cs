/*
 * IsContainChinese must accept Chinese but reject Korean, Latin text and null. Split must keep a
 * letter and its combining accent together.
 */
using Utils;
using Xunit;

namespace Tests.Utils
{
    public class StringUtilTests
    {
        [Fact]
        public void IsContainChineseOnlyForTheCjkRange()
        {
            Assert.True(StringUtil.IsContainChinese("abc中文"));
            Assert.False(StringUtil.IsContainChinese("한국어"));
            Assert.False(StringUtil.IsContainChinese("Latin"));
            Assert.False(StringUtil.IsContainChinese(null));
        }

        [Fact]
        public void SplitKeepsABaseLetterWithItsCombiningMark()
        {
            Assert.Equal(new[] { "e\u0301", "a", "中" }, StringUtil.Split("e\u0301a中"));
        }
    }
}
