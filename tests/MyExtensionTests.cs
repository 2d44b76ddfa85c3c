/*
 * Tests the MyExtension helpers: number and distance formatting, angle wrapping,
 * direction-to-angle conversion, random picking without repeats, and dictionary lookup with a
 * default value. The assembly attribute stops xUnit from running test collections in parallel.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class MyExtensionTests
{
    [Fact]
    public void FormatNumTakesTheSuffixOfEachStepAndKeepsSmallNumbersWhole()
    {
        Assert.Equal("999", MyExtension.FormatNum(999m, 2));
        string[] suffixes = { "k", "m", "b", "t", "aa", "ab", "ac", "ad", "ae" };
        decimal step = 1m;
        foreach (string suffix in suffixes)
        {
            // Each suffix stands for a power of 1000 one step above the previous, so 1.5 × 1000
            // must give "1.50k" at two decimals.
            step *= 1000m;
            Assert.Equal("1.50" + suffix, MyExtension.FormatNum(1.5m * step, 2));
        }
        // With one decimal, 1234567 shows as "1.2m".
        Assert.Equal("1.2m", MyExtension.FormatNum(1234567m, 1));
    }

    [Fact]
    public void DistanceToStringSwitchesToKilometresAt1000()
    {
        Assert.Equal("999m", MyExtension.DistanceToString(999));
        Assert.Equal("1.00km", MyExtension.DistanceToString(1000));
    }

    [Fact]
    public void ClampAngle180MapsAnglesOver180Only()
    {
        // Each axis over 180 loses 360: 270 becomes -90 and 190 becomes -170, while 180 itself
        // stays.
        Vector3 angle = new Vector3(270, 180, 190).ClampAngle180();
        Assert.Equal(new Vector3(-90, 180, -170), angle);
    }

    [Fact]
    public void ForwardToAngleGivesPitchAndYawAndKeepsTheZeroDirection()
    {
        Assert.Equal(Vector3.zero, Vector3.zero.ForwardToAngle());
        Vector3 right = new Vector3(1, 0, 0).ForwardToAngle();
        Assert.Equal(90, right.y, 3);
        Assert.Equal(0, right.x, 3);
        Vector3 upAhead = new Vector3(0, 1, 1).ForwardToAngle();
        // Looking up and ahead gives a pitch of 315, which is -45 wrapped into the 0 to 360 range.
        Assert.Equal(315, upAhead.x, 3);
        Assert.Equal(0, upAhead.y, 3);
    }

    [Fact]
    public void GetRandomListPicksDistinctElementsAndLeavesTheSourceAlone()
    {
        List<int> source = new List<int> { 1, 2, 3, 4, 5 };
        List<int> picks = MyExtension.GetRandomList(source, 5);
        Assert.Equal(source, picks.OrderBy(x => x));
        Assert.Equal(3, MyExtension.GetRandomList(source, 3).Distinct().Count());
        // The picks must not remove or reorder items in the source list.
        Assert.Equal(new List<int> { 1, 2, 3, 4, 5 }, source);
    }

    [Fact]
    public void TryGetValueGivesTheDefaultForAMissingKey()
    {
        Dictionary<string, int> dic = new Dictionary<string, int> { { "a", 7 } };
        Assert.Equal(7, dic.TryGetValue("a"));
        // A missing key yields the int default, 0, rather than throwing.
        Assert.Equal(0, dic.TryGetValue("b"));
    }
}
