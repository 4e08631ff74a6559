using Xunit;

public class MathToolTests
{
    [Theory]
    [InlineData(999f, "999")]
    [InlineData(1500f, "1.5k")]
    [InlineData(2.5e6f, "2.5M")]
    [InlineData(2.5e9f, "2.5B")]
    [InlineData(4e12f, "4.0T")]
    [InlineData(7e15f, "7.0aa")]
    public void ToFEString_names_each_band(float value, string shown)
    {
        Assert.Equal(shown, MathTool.ToFEString(value));
    }

    [Fact]
    public void ToFEfloat_reads_plain_and_exponent_forms()
    {
        Assert.Equal(1.5e12f, MathTool.ToFEfloat("1.5E+12"), 1e6f);
        Assert.Equal(300f, MathTool.ToFEfloat("300"));
    }

    [Fact]
    public void GetStringTime_does_not_wrap_hours()
    {
        Assert.Equal("01:02:05", MathTool.GetStringTime(3725));
        Assert.Equal("25:00:00", MathTool.GetStringTime(90000));
    }
}
