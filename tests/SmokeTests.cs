using ModuBase;
using Xunit;

public class SmokeTests
{
    [Fact]
    public void SmapKeepsOrder()
    {
        var m = new smap("b", "1", "a", "2");
        Assert.Equal("b,a", m.GetKay().ToStr(","));
    }
}
