/*
 * Starts a ParserCP22 server over fixture data from Library.Data and talks to it as clients do,
 * one request per connection. Library.Ask returns the bytes it read once its predicate holds or
 * its time limit passes. L5 checks the answers to the Aa to Ak requests, and L6 stages a new
 * layout piece by piece, commits it, then reloads the files from disk. L7 sends clock commands and
 * reads the clock back, and sits in the "clocks" collection with the other tests that reach
 * clocks.
 */
using System;
using System.IO;
using System.Linq;
using FENLALIO;
using Xunit;

// L5-L7: client connections to ParserCP22, hosted as the server hosts it (one request a connection).
[Collection("clocks")]
public class ParserCP22Tests
{
    [Fact]
    public void L5_ClientRequestsAreAnswered()
    {
        FileData fd = Library.Data();
        int port = Library.ServeCP22(fd);

        byte[] aa = Library.Ask(port, Library.Frame("Aa"), Library.Complete, 5);
        Assert.Equal("$AA", Library.Ascii(aa.Take(3).ToArray()));
        // Bytes 7 and 8 of the Aa answer hold the groups CRC, high byte first.
        Assert.Equal(fd.theGroupsCRC, aa[7] * 256 + aa[8]);
        // Once answered, the connection is closed: the client's read ends before its time is up.
        DateTime asked = DateTime.Now;
        // With a predicate that never holds, only the closed connection can end the read early, so
        // getting the same bytes back in under four seconds proves the server closed it.
        Assert.Equal(aa, Library.Ask(port, Library.Frame("Aa"), d => false, 5));
        Assert.True(DateTime.Now - asked < TimeSpan.FromSeconds(4));

        byte[] ab = Library.Ask(port, Library.Frame("Ab", 1), Library.Complete, 5);
        Assert.Equal(new byte[] { 1, 1, 0 }, ab.Skip(4).Take(3).ToArray());

        byte[] ac = Library.Ask(port, Library.Frame("Ac", 1, 2), Library.Complete, 5);
        ClockSYLAVIO clock = new ClockSYLAVIO();
        // The Ac answer is a CP22 frame the clock parser accepts, and the fixture's second step
        // sits at 540 minutes, which is 09:00.
        Assert.True(clock.ListenCommand(ac, ac.Length));
        Assert.Equal(540, clock.theDayPlans.Single().theSteps[1].GetTotalMinutes());
        Assert.Contains("Park Avenue", Library.Ascii(ac));

        byte[] ad = Library.Ask(port, Library.Frame("Ad", 1, 1, 2), Library.Complete, 5);
        // Each text is preceded by a byte giving its length: 13, 11 and 10 here, and 12 for "Early
        // school" in the Aj answer.
        Assert.Contains("\rMain St & 2nd\vSchool zone\n127.0.0.12", Library.Ascii(ad));

        byte[] aj = Library.Ask(port, Library.Frame("Aj", 1, 1), Library.Complete, 5);
        Assert.Contains("\u0002\u000cEarly school\u0003\u0000", Library.Ascii(aj));

        // Akb returns groups.csv wrapped in tags with its line endings turned into CRLF, and the
        // read stops at the closing tag.
        string ak = Library.Ascii(Library.Ask(port, Library.Frame("Akb"), d => Library.Ascii(d).EndsWith("</groups.csv>\r\n"), 5));
        Assert.Equal("<groups.csv>\r\n" + File.ReadAllText(Path.Combine(fd.BasePath, "groups.csv")).Replace("\n", "\r\n") + "</groups.csv>\r\n", ak);
    }

    [Fact]
    public void L6_StagedUploadIsWrittenAndReloaded()
    {
        FileData fd = Library.Data();
        int port = Library.ServeCP22(fd);

        // The new layout: master group 1 keeps groups 1 and 3 (group 2 goes), master group 2 goes.
        byte[] layout = new byte[141];
        layout[1] = 0x0A;
        // Group 3 as a client sends it: the group's CP22 frame with "Af" for "S".
        Group g3 = new Group("Bay Road", 1, 3);
        g3.FindCreateStep(1, 6 * 60, 1);
        g3.FindCreateStep(1, 18 * 60, 0);
        g3.FindCreateStep(2, 20 * 60, 1);
        g3.FindCreateLocation(4);
        byte[] s = new byte[2000];
        int n = new CommandCP22_Write_WithName(g3).GetCommand(s);

        Func<byte[], string> head = d => Library.Ascii(d.Take(3).ToArray());
        // Each staged request is acknowledged with its own letter in upper case after "$A".
        Assert.Equal("$AH", head(Library.Ask(port, Library.Frame("Ah", layout), Library.Complete, 5)));
        Assert.Equal("$AF", head(Library.Ask(port, Library.Sized(6, "Af", s.Skip(2).Take(n - 5).ToArray()), Library.Complete, 5)));
        // The hand-built Ag and Ai bodies use the same length-byte text fields: 8 for "Bay Rd 4",
        // 5 for "Gate1", 10 for the address and 6 for "Nights".
        Assert.Equal("$AG", head(Library.Ask(port, Library.Sized(6, "Ag", Library.Bytes("\u0001\u0003\u0004\0\0\u0003\0\u0008Bay Rd 4\u0005Gate1\u000a127.0.0.15\0")), Library.Complete, 5)));
        Assert.Equal("$AI", head(Library.Ask(port, Library.Sized(5, "Ai", Library.Bytes("\u0001\u0003\0\0\u0002\u0006Nights\u0009\0")), Library.Complete, 5)));
        // Ae commits the staged pieces and writes them out, and gets a longer limit than the other
        // requests.
        Assert.Equal("$AE", head(Library.Ask(port, Library.Frame("Ae", new byte[10]), Library.Complete, 10)));

        // Reading a new FileData from the same BasePath shows the commit reached disk. The removed
        // location and master group are gone, unchanged group 1 keeps its name, default plan and
        // IMSI, and group 3 has the uploaded plans, relays and location.
        FileData back = new FileData(fd.BasePath);
        back.ReadData();
        Assert.Null(back.FindLocation(1, 2, 1));
        Assert.Null(back.FindMasterGroup(2));
        Assert.Equal("Main Street", back.FindGroup(1, 1).GroupName);
        Assert.Equal(2, back.FindGroup(1, 1).theDefaultPlan.GetDefaultPlan(6));
        Assert.Equal("310150000000011", back.FindLocation(1, 1, 1).IMSI);
        Group bay = back.FindGroup(1, 3);
        Assert.Equal("Bay Road", bay.GroupName);
        Assert.Equal("Nights", bay.FindDayPlan(2).DayPlanName);
        Assert.Equal(1, bay.FindDayPlan(1).theSteps.Single(st => st.GetTotalMinutes() == 6 * 60).Relay1);
        Assert.Equal(0, bay.FindDayPlan(1).theSteps.Single(st => st.GetTotalMinutes() == 18 * 60).Relay1);
        Assert.Equal("Bay Rd 4", back.FindLocation(1, 3, 4).Name);
        Assert.Equal("127.0.0.15", back.FindLocation(1, 3, 4).IPAddress);
    }

    [Fact]
    public void L7_ClockCommandsAreRelayedToTheClock()
    {
        FileData fd = Library.Data();
        int port = Library.ServeCP22(fd);
        // These writes get no reply the test waits for, so each Ask runs to its limit. C79 then
        // reads the same clock back until exactly one S frame has arrived.
        Library.Ask(port, Library.Frame("S", 1, 2, 1, 0, 11, 0), d => false, 3);
        Library.Ask(port, Library.Bytes("$M\u0001\u0002\u0001\u0003"), d => false, 3);
        Library.Ask(port, Library.Bytes("$T\u0001\u0002\u0001\0\0\0\0\0\0\0"), d => false, 3);
        byte[] read = Library.Ask(port, Library.Bytes("C79\u0001\u0002\u0001"), d => Library.SFrames(d).Count == 1, 10);

        ClockSYLAVIO clock = new ClockSYLAVIO();
        Assert.True(clock.ListenCommand(read, read.Length));
        Assert.True(clock.RelayStatus);
        int err = 0;
        // The clock read back matches the fixture group's plans, has its relay on, and keeps a
        // time that CompareClockTime accepts against now.
        Assert.True(fd.FindGroup(1, 2).GetAP22Clock().CompareClockData(clock, ref err));
        Assert.True(clock.CompareClockTime(DateTime.Now, ref err));
        Assert.Equal(0, fd.FindLocation(1, 2, 1).GetStatus(fd.FindGroup(1, 2)));
    }

    [Fact]
    public void ReadForAGroupReachesEveryClock()
    {
        // With 0 as the last address byte, C79 reaches every clock in the group, and the fixture's
        // group answers with four S frames.
        byte[] read = Library.Ask(Library.ServeCP22(Library.Data()), Library.Bytes("C79\u0001\u0001\0"), d => Library.SFrames(d).Count == 4, 20);
        Assert.Equal(4, Library.SFrames(read).Count);
    }
}
