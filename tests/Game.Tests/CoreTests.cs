/*
 * Checks a counter that fills at its period, ignores decrements while paused and stops at zero,
 * and a packed weekday time that round-trips and compares day before clock.
 */
using System;
using Xunit;

public class CoreTests
{
    [Fact]
    public void CounterFillsAtPeriodPausesAndFloorsAtZero()
    {
        var c = new UECounter { period = 3 };
        Assert.False(c.IncCounter(2));
        // Adding 1 to the earlier 2 reaches the period of 3, so this increment reports full.
        Assert.True(c.IncCounter(1));
        c.pause = true;
        c.DecCounter(3);
        Assert.True(c.IsFull());
        c.pause = false;
        // Taking ten from three stops at zero instead of wrapping the unsigned counter.
        c.DecCounter(10);
        Assert.Equal(0u, c.counter);
        c.Reset(true);
        Assert.True(c.IsFull());
    }

    [Fact]
    public void WeekdayTimePacksAndComparesDayThenClock()
    {
        var t = new WEEKDAY_TIME();
        t.FromInt(0x030E051Eu);
        Assert.Equal(0x030E051Eu, t.GetInt());
        // 2026-12-16 is a Wednesday (weekday 3).
        Assert.False(t.TimeIsOver(new DateTime(2026, 12, 16, 14, 5, 29)));
        Assert.True(t.TimeIsOver(new DateTime(2026, 12, 16, 14, 5, 30)));
        Assert.True(t.TimeIsOver(new DateTime(2026, 12, 17, 0, 0, 0)));
        // Sunday counts as day 7, after Wednesday.
        Assert.True(t.TimeIsOver(new DateTime(2026, 12, 20, 0, 0, 0)));
    }
}
