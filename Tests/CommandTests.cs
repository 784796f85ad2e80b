/*
 * Runs clock commands through SendThread on new threads against the clock data from Library.Data.
 * The tests check that written programming, manual state and time read back from the clock. They
 * also check that Validate rewrites a clock that differs, and that an old command object still
 * completes a new send. The Collection attribute keeps xUnit from running these tests in parallel
 * with others in the same collection.
 */
using System;
using System.Linq;
using FENLALIO;
using Xunit;

// L8: CP22 commands run on their own threads against a stand-in clock, as their callers run them.
[Collection("clocks")]
public class CommandTests
{
    /// <summary>
    /// Fails the test if the thread has not finished within 40 seconds; Join then returns false
    /// while the thread keeps running.
    /// </summary>
    static void Run(CommandSYLAVIO cmd)
    {
        System.Threading.Thread t = new System.Threading.Thread(cmd.SendThread);
        t.Start();
        Assert.True(t.Join(40000));
    }

    [Fact]
    public void L8_WriteReadManualAndTimeReachTheClock()
    {
        FileData fd = Library.Data();
        Group g = fd.FindGroup(1, 1);
        Location loc = fd.FindLocation(1, 1, 2);

        Run(new CommandCP22_Write(g, loc));
        Run(new CommandCP22_Manual(loc, true));
        Run(new CommandCP22_Read(loc));
        // A result of 0 shows that the clock read back matches group g after the write.
        Assert.Equal(0, loc.CompareReadClock(g));
        Assert.True(loc.GetReadClock().RelayStatus);
        Assert.Equal(4, loc.GetReadClock().theDayPlans.Single(d => d.DayPlanNumber == 1).theSteps.Count);

        DateTime noon = DateTime.Today.AddHours(12);
        // The time command takes only the time, so the clock's IPAddress is set through the
        // initializer.
        Run(new CommandCP22_Time(noon) { IPAddress = loc.IPAddress });
        Run(new CommandCP22_Read(loc));
        // Allows 5 seconds of drift between setting the time and reading it back.
        Assert.True(Math.Abs((loc.GetReadClock().ClockTime - noon).TotalSeconds) < 5);
    }

    [Fact]
    public void L8_ValidateWritesAClockThatDiffersAndChecksItAgain()
    {
        FileData fd = Library.Data();
        Location loc = fd.FindLocation(1, 1, 1);
        // Writes group (2,1)'s programming into a location of group (1,1), so the read clock no
        // longer matches its own group.
        Run(new CommandCP22_Write(fd.FindGroup(2, 1), loc));
        Run(new CommandCP22_Read(loc));
        Assert.NotEqual(0, loc.CompareReadClock(fd.FindGroup(1, 1)));

        Run(new CommandSYLAVIO_Validate(fd.FindGroup(1, 1), loc));
        Assert.Equal(0, loc.CompareReadClock(fd.FindGroup(1, 1)));
    }

    // A command object sent again after its first minute, as the gateways and ParserCP22 do.
    class LaterRead : CommandCP22_Read
    {
        public LaterRead(Location loc) : base(loc)
        {
            // Backdates the start by 61 seconds, as if the command had first been sent more than a
            // minute ago.
            _startTime = DateTime.Now.AddSeconds(-61);
        }
    }

    [Fact]
    public void TheMinuteCountsFromEachSend()
    {
        FileData fd = Library.Data();
        Location loc = fd.FindLocation(2, 1, 1);
        Run(new LaterRead(loc));
        // A ReadTime within the last 30 seconds shows the clock really was read, rather than the
        // command giving up on the old start time.
        Assert.True(loc.GetReadClock().ReadTime > DateTime.Now.AddSeconds(-30));
    }
}
