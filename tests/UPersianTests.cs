using UPersian.Utils;
using Xunit;

public class UPersianTests
{
    [Fact]
    public void RtlFixJoinsLettersAndLaysEachLineRightToLeft()
    {
        Assert.Equal("\uFEDA\uFEF3 12 \uFEB1\uFEFC\uFEDB\n\uFEE1\uFEFC\uFEB3", "کلاس 12 یک\nسلام".RtlFix());
    }

    [Fact]
    public void IsRtlFindsPersianLetters()
    {
        Assert.True("abc سلام".IsRtl());
        Assert.False("abc 123".IsRtl());
    }
}
