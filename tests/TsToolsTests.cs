/*
 * Checks two TsTools helpers: the XP needed per level and the euro money text in the current
 * culture.
 */
using System.Globalization;
using Xunit;

public class TsToolsTests
{
    [Fact]
    public void LevelThresholdGrowsBy200PerLevel()
    {
        // 1000 for level 1 and 1400 for level 3 both fit 800 + 200 × level.
        Assert.Equal(1000, TsTools.XpToLevelUp(1));
        Assert.Equal(1400, TsTools.XpToLevelUp(3));
    }

    [Fact]
    public void MoneyShowsDecimalsOnlyWhenAsked()
    {
        // de-DE uses a dot to group thousands and a comma for decimals, so 12345.6 without
        // decimals rounds to "€ 12.346".
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");
        Assert.Equal("€ 0,00", TsTools.MoneyStr(0));
        Assert.Equal("€ 12.346", TsTools.MoneyStr(12345.6f));
        Assert.StartsWith("€ 12.345,5", TsTools.MoneyStr(12345.5f, true));
    }
}
