/*
 * Fixes the exact text and numbers produced by Utility's helpers for time spans, clock displays,
 * thousands suffixes, packed scores and shop titles.
 */
using System.Globalization;
using System.Threading;
using Xunit;

public class UtilityTests
{
    public UtilityTests()
    {
        // Invariant culture makes the decimal separator a dot, so expectations such as "1.235M"
        // hold on any machine.
        Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
    }

    /// <summary>
    /// The unit changes only above a boundary: 60 stays "60 Sec", 61 becomes "1 Min", and 3660
    /// becomes "1 Hrs" with the remainder dropped.
    /// </summary>
    [Theory]
    [InlineData(0, "0 Sec")]
    [InlineData(60, "60 Sec")]
    [InlineData(61, "1 Min")]
    [InlineData(3600, "60 Min")]
    [InlineData(3660, "1 Hrs")]
    [InlineData(7200, "2 Hrs")]
    public void TimeIsShortenedToItsLargestWholeUnit(int seconds, string expected)
    {
        Assert.Equal(expected, Utility.ShortenTime(seconds));
    }

    /// <summary>
    /// 90000 seconds shows as "25:00:00", so hours keep counting past a day and do not wrap.
    /// </summary>
    [Theory]
    [InlineData(0, "00:00:00")]
    [InlineData(3725, "01:02:05")]
    [InlineData(90000, "25:00:00")]
    public void TimeDisplayKeepsHoursUnwrapped(int seconds, string expected)
    {
        Assert.Equal(expected, Utility.ConvertSecondsToTimeDisplay(seconds));
    }

    /// <summary>
    /// Three decimals are always shown, and 1234567 rounds to "1.235M".
    /// </summary>
    [Theory]
    [InlineData(-5, "-5.000")]
    [InlineData(999, "999.000")]
    [InlineData(1000, "1.000K")]
    [InlineData(1234567, "1.235M")]
    [InlineData(2.5e15, "2.500Qa")]
    public void NumbersGetAThousandsSuffix(double value, string expected)
    {
        Assert.Equal(expected, Utility.ShortenNumber(value));
    }

    /// <summary>
    /// The expected values fit steps of a thousand times 1000 plus the whole leading part: 1234567
    /// has 2 steps and leading 1, giving 2001.
    /// </summary>
    [Theory]
    [InlineData(999, 999)]
    [InlineData(1000, 1001)]
    [InlineData(1234567, 2001)]
    public void ScorePacksStepsAndLeadingPart(double value, int expected)
    {
        Assert.Equal(expected, Utility.ShortenScore(value));
    }

    /// <summary>
    /// The cut keeps the space before "(", and a title without one comes back unchanged.
    /// </summary>
    [Theory]
    [InlineData("Gun (x2)", "Gun ")]
    [InlineData("No Ads", "No Ads")]
    public void ShopTitleIsCutAtTheParenthesis(string title, string expected)
    {
        Assert.Equal(expected, Utility.GetSubstringOfShopTitle(title));
    }
}
