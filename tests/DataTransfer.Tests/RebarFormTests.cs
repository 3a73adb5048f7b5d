/*
 * Tests that RebarForm.IsOrNotQualified treats each member type's deviation bounds as inclusive.
 */
using 钢筋检测分析软件;
using Xunit;

public class RebarFormTests
{
    [Theory]
    [InlineData("梁", -7, 10)]
    [InlineData("柱", -7, 10)]
    [InlineData("板", -5, 8)]
    public void DeviationIsQualifiedWithinTheBoundsIncluded(string type, int lower, int upper)
    {
        Assert.True(RebarForm.IsOrNotQualified(type, lower));
        Assert.True(RebarForm.IsOrNotQualified(type, upper));
        // One unit past each bound, such as -8 or 11 for 梁, must be rejected.
        Assert.False(RebarForm.IsOrNotQualified(type, lower - 1));
        Assert.False(RebarForm.IsOrNotQualified(type, upper + 1));
    }
}
