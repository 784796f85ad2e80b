using System;
using System.Diagnostics;
using System.Linq;
using FENLALIO;
using LibraryNumerex;
using Microsoft.Win32;
using Xunit;

/// <summary>
/// The SMS gateway stand-in (stubs/sms_gateway.py), with NumerexHandler's gateway setting and the
/// http_proxy setting pointed at it for the time of the tests.
/// </summary>
public sealed class SMSGateway : IDisposable
{
    private Process stand;
    private object oldGateway;

    public SMSGateway()
    {
        stand = E2Bench.Start("python3", "stubs/sms_gateway.py --agency Metro --password s3cret --numerex-port 17010 --http-port 18088");
        RegistryKey k = Registry.CurrentUser.CreateSubKey("SYLAVIO Info");
        oldGateway = k.GetValue("NumerexGateway");
        k.SetValue("NumerexGateway", "127.0.0.1:17010");
        k.Close();
        Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:18088");
    }

    public void Dispose()
    {
        RegistryKey k = Registry.CurrentUser.CreateSubKey("SYLAVIO Info");
        if (oldGateway == null) k.DeleteValue("NumerexGateway");
        else k.SetValue("NumerexGateway", oldGateway);
        k.Close();
        stand.Kill();
        stand.WaitForExit();
    }
}

// L10 and L11: a client's clock commands sent by SMS through both gateways, and the replies decoded.
public class SMSGatewayTests : IClassFixture<SMSGateway>
{
    // Waits out an SMS command that answers the client nothing.
    static void Send(int port, byte[] request, int seconds)
    {
        Library.Ask(port, request, d => false, seconds);
    }

    static ClockSYLAVIO Read(int port, int mg, int gp, int loc)
    {
        byte[] f = Library.Ask(port, new byte[] { (byte)'C', (byte)'7', (byte)'9', (byte)mg, (byte)gp, (byte)loc }, d => Library.SFrames(d).Count == 1, 40);
        ClockSYLAVIO clock = new ClockSYLAVIO();
        Assert.True(clock.ListenCommand(f, f.Length));
        Assert.True(clock.MatchLocation(mg, gp, loc));
        return clock;
    }

    static string Ping(int port)
    {
        return Library.Ascii(Library.Ask(port, Library.Bytes("$P"), d => d.Length == 30, 5));
    }

    [Fact]
    public void L10_NumerexGatewayWritesReadsAndSwitchesClocks()
    {
        FileData fd = Library.Data();
        int port = Library.Serve(l => new ParserNumerexGateway(ref l, ref fd, false).SendThread);
        ParserNumerexGateway.EraseSMSCommands();

        Send(port, Library.Frame("S", 1, 1, 1, 0, 11, 0), 32);
        ClockSYLAVIO read = Read(port, 1, 1, 1);
        int err = 0;
        Assert.True(fd.FindGroup(1, 1).GetAP22Clock().CompareClockData(read, ref err));

        Send(port, Library.Bytes("$M\u0001\0\0\u0001"), 12);
        Assert.True(Read(port, 1, 2, 1).RelayStatus);
        Assert.Equal("Numerex M2M gateway connected.", Ping(port));

        // L11: the replies the gateway delivered, decoded into the data set and into a location.
        string[] replies = ParserNumerexGateway.RxSMSCommands.Select(s => s.theMessage).ToArray();
        Assert.Contains(replies, r => r.StartsWith("$X00101013"));
        ParserSMS intoData = new ParserSMS(ref fd);
        Location loc = new Location(1, 1, 1);
        ParserSMS2 intoLocation = new ParserSMS2(ref loc);
        foreach (string r in replies.Where(r => r.StartsWith("$X0010101")))
        {
            intoData.AddString(r);
            intoLocation.AddString(r);
        }
        foreach (ClockSYLAVIO c in new[] { fd.FindLocation(1, 1, 1).GetReadClock(), loc.GetReadClock() })
        {
            err = 0;
            Assert.True(c.CompareClockData(fd.FindGroup(1, 1).GetAP22Clock(), ref err));
            Assert.True(c.ReadTime > DateTime.Now.AddMinutes(-2));
        }
        // A day-plan reply whose step count runs past its steps stops at the '*'.
        intoData.AddString("$X00101013156A*00");
        Assert.Single(fd.FindLocation(1, 1, 1).GetReadClock().theDayPlans.Single(d => d.DayPlanNumber == 1).theSteps);

        // A command for a master group that does not exist reaches no clock, and its handler ends
        // without an exception.
        bool thrown = false;
        int watched = Library.Serve(l =>
        {
            ParserNumerexGateway gateway = new ParserNumerexGateway(ref l, ref fd, true);
            return () => { try { gateway.SendThread(); } catch (Exception) { thrown = true; } };
        });
        Send(watched, Library.Bytes("$M\u0009\0\0\u0001"), 3);
        Assert.Equal("Numerex M2M gateway connected.", Ping(watched));
        Assert.False(thrown);

        // A read built without a client's socket runs to its end.
        CommandCP22_Read bare = new CommandCP22_Read(fd.FindGroup(1, 1));
        bare.IMSI = fd.FindLocation(1, 1, 1).IMSI;
        bare.SendNumerex();
        Assert.NotEmpty(bare.theSMSRx);
    }

    [Fact]
    public void L10_RTCM2MGatewaySendsWithTheAgencyLoginOnly()
    {
        FileData fd = Library.Data();
        int port = Library.Serve(l => new ParserRTCM2MGateway(ref l, ref fd, true, "Metro", "s3cret").SendThread);
        int wrong = Library.Serve(l => new ParserRTCM2MGateway(ref l, ref fd, true, "Metro", "guess").SendThread);

        Send(port, Library.Bytes("$M\u0001\u0001\0\0"), 9);
        Assert.False(Read(port, 1, 1, 2).RelayStatus);

        Send(wrong, Library.Bytes("$M\u0001\u0001\u0002\u0001"), 6);
        Assert.Empty(Library.Ask(wrong, Library.Bytes("C79\u0001\u0001\u0002"), d => d.Length > 0, 8));
        Assert.False(Read(port, 1, 1, 2).RelayStatus);

        Send(port, Library.Frame("S", 2, 0, 0, 0, 11, 0), 32);
        int err = 0;
        Assert.True(fd.FindGroup(2, 1).GetAP22Clock().CompareClockData(Read(port, 2, 1, 1), ref err));
        Assert.Equal("Numerex M2M gateway connected.", Ping(port));
    }
}
