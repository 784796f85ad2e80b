/*
 * Builds a sample group, encodes it as a CP22 frame or a CPR page, and parses the bytes back
 * through ClockSYLAVIO, ParserIP or ClockCPR to check that what a clock reads matches the group.
 * The comparisons report through a ref error value holding flag bits, so it is reset to 0 before
 * each call. ClockStatus is given a raw status string and must drop strings that are too short to
 * hold all of its fields.
 */
using System;
using System.Linq;
using FENLALIO;
using LibraryConstants;
using Xunit;

// L9: the CP22 and CPR frames and the clocks that read them.
public class FrameTests
{
    /// <summary>
    /// Day plan 1 switches on at 07:00 and off at 08:15, and plan 10 has one step at 13:00 with
    /// value 3. The default plan for day 6 is plan 2. The annual plan starts 20 days from today, so
    /// it is in the future whenever the test runs.
    /// </summary>
    static Group Sample()
    {
        Group g = new Group("Test", 1, 4);
        g.FindCreateStep(1, 7 * 60, 1);
        g.FindCreateStep(1, 8 * 60 + 15, 0);
        g.FindCreateStep(10, 13 * 60, 3);
        g.SetDefaultPlan(6, 2);
        g.theAP.FindCreateAnnualPlan(1, 4, 0, DateTime.Today.AddDays(20), DateTime.Today.AddDays(25));
        return g;
    }

    /// <summary>
    /// The buffer is AP22_LENGTH bytes; BuildCP22 writes from offset 0 and returns the length used,
    /// and only that many bytes go to the CRC check and the parsers.
    /// </summary>
    static byte[] Frame(Group g, out int len)
    {
        byte[] f = new byte[SYLAVIOConstants.AP22_LENGTH];
        len = g.BuildCP22(f, 0);
        return f;
    }

    [Fact]
    public void L9_GroupFrameIsReadBackByTheClock()
    {
        int len;
        byte[] f = Frame(Sample(), out len);
        Assert.True(SYLAVIOConstants.CheckCP22_CRC(f, 0, len));

        ClockSYLAVIO clock = new ClockSYLAVIO();
        Assert.True(clock.ListenCommand(f, len));
        Assert.Equal(new[] { 1, 10 }, clock.theDayPlans.Select(d => d.DayPlanNumber).ToArray());
        // The clock reads plan 10's single step with value 3 as both relays on.
        Step both = clock.theDayPlans[1].theSteps.Single();
        Assert.Equal(1, both.Relay1);
        Assert.Equal(1, both.Relay2);
        Assert.Equal(2, clock.theDefaultPlan.GetDefaultPlan(6));
        int err = 0;
        // A second Sample() compares equal because Sample builds the same group each time, while
        // an extra 09:00 step in plan 1 sets error bits 1 and 32.
        Assert.True(Sample().GetAP22Clock().CompareClockData(clock, ref err));

        Group other = Sample();
        other.FindCreateStep(1, 9 * 60, 1);
        err = 0;
        Assert.False(other.GetAP22Clock().CompareClockData(clock, ref err));
        Assert.Equal(1 | 32, err);
    }

    [Fact]
    public void FramesKeepToTheClockLimits()
    {
        // Exception runs back to back: only as many go to the clock as it holds.
        Group g = new Group("Busy", 1, 4);
        // i % 2 alternates the type between 2 and 3, and each plan covers a single day;
        // FillAP22Annuals still passes on only AP22_ANNUALPLANMAX of the twice as many plans.
        for (int i = 0; i < 2 * SYLAVIOConstants.AP22_ANNUALPLANMAX; i++)
            g.theAP.FindCreateAnnualPlan(1, 4, (byte)(2 + i % 2), DateTime.Today.AddDays(i), DateTime.Today.AddDays(i));
        System.Collections.Generic.List<AnnualPlanCPX> sent = new System.Collections.Generic.List<AnnualPlanCPX>();
        g.FillAP22Annuals(sent);
        Assert.Equal(SYLAVIOConstants.AP22_ANNUALPLANMAX, sent.Count);

        // A received frame whose length field is too small for its end marker is refused.
        Assert.Equal(0, new CommandCP22_Write().IsValid(Library.Bytes("$S\u0001\u0001\u0001\0\0"), 7));
    }

    [Fact]
    public void ClientGroupFrameKeepsPlanNumbersAndRelays()
    {
        byte[] s = new byte[2000];
        int n = new CommandCP22_Write_WithName(Sample()).GetCommand(s);
        // Drops the frame's first two and last three bytes and wraps the rest with an "Af" header,
        // the form a client sends. The decoded group keeps value 3 as Relay1 1 and Relay2 2, where
        // ClockSYLAVIO reads the same step as 1 and 1.
        byte[] af = Library.Sized(6, "Af", s.Skip(2).Take(n - 5).ToArray());

        Group g = new Group(1, 4);
        g.DecodeClientCommand(af, af.Length);
        Assert.Equal("Test", g.GroupName);
        Assert.Equal(1, g.FindDayPlan(1).theSteps[0].Relay1);
        Assert.Equal(0, g.FindDayPlan(1).theSteps[1].Relay1);
        Step both = g.FindDayPlan(10).theSteps.Single();
        Assert.Equal(1, both.Relay1);
        Assert.Equal(2, both.Relay2);
    }

    [Fact]
    public void L9_ParserIPStoresOnlyItsOwnClock()
    {
        int len;
        byte[] f = Frame(Sample(), out len);
        // The location's numbers must match the frame's group for ParserIP to store the clock. A
        // ReadTime within the last minute shows the clock was stamped just now, and a location
        // whose last number differs is refused.
        Location mine = new Location(1, 4, 0);
        Assert.True(new ParserIP(ref mine).Add(f, len));
        Assert.True(mine.GetReadClock().ReadTime > DateTime.Now.AddMinutes(-1));
        Assert.Equal(0, mine.CompareReadClock(Sample()));

        Location other = new Location(1, 4, 1);
        Assert.False(new ParserIP(ref other).Add(f, len));
    }

    [Fact]
    public void L9_ClockCPRReadsDefaultAndTimePages()
    {
        Group g = new Group(1, 12);
        g.FindCreateStep(1, 7 * 60, 1);
        g.FindCreateStep(1, 8 * 60, 0);
        byte[] page = new byte[4000];
        int n = new CommandCPR_Default(g).GetCommand(page);

        ClockCPR cpr = new ClockCPR(1, 12, 0);
        Assert.True(cpr.ListenCommand(page, n));
        // CPR_DEFAULTSTART is the index in the clock's data where the default page's step entries
        // begin.
        int d = SYLAVIOConstants.CPR_DEFAULTSTART;
        // Monday to Friday (mask 62) switch on at 07:00 and off at 08:00.
        Assert.Equal(new byte[] { 62, 0x87, 0, 62, 8, 0 }, Enumerable.Range(d, 6).Select(i => cpr.GettheClockData(i)).ToArray());

        n = new CommandCPR_Time(g, new DateTime(2026, 12, 16, 9, 41, 0)).GetCommand(page);
        Assert.True(cpr.ListenCommand(page, n));
        int err = 0;
        // A clock time one minute off still passes, but the same time on the next day fails.
        Assert.True(cpr.CompareClockTime(new DateTime(2026, 12, 16, 9, 42, 0), ref err));
        Assert.False(cpr.CompareClockTime(new DateTime(2026, 12, 17, 9, 41, 0), ref err));
    }

    [Fact]
    public void L9_ClockStatusDecodesItsThreeTimes()
    {
        ClockStatus st = new ClockStatus(1, 1, 1);
        DateTime now = DateTime.Now;
        st.SetStatusData("$X00010014GCEFHa000000QCF5U0QCFA00", now);
        Assert.Equal(new DateTime(2016, 12, 14, 15, 17, 36), st.StatusTime);
        Assert.Equal(new DateTime(2026, 12, 15, 5, 30, 0), st.LastPowerup);
        Assert.Equal(new DateTime(2026, 12, 15, 10, 0, 0), st.LastDownload);
        Assert.Equal(now, st.StatusReadTime);

        // A string that is too short, and one missing its last field, both leave StatusReadTime at
        // its earlier value, so an invalid status changes nothing.
        st.SetStatusData("short", DateTime.Now);
        Assert.Equal(now, st.StatusReadTime);
        st.SetStatusData("$X00010014GCEFHa000000QCF5U0", DateTime.Now);
        Assert.Equal(now, st.StatusReadTime);
    }
}
