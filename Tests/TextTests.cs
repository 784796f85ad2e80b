/*
 * Checks the ASCII texts the CPR and SMS commands build: their headers, lengths and checks, and
 * that ParserSMS2 turns the setup texts back into the clock's annual and day plans. Text runs a
 * command into a 2000-byte buffer and keeps only the bytes it reports written. Checked runs
 * CommandCPR's check over a whole page. L13 covers DayplanCheck's result codes, the day-plan
 * colour table, and the ordering and ids of SMS records.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text;
using FENLALIO;
using LibraryConstants;
using Xunit;

// L12: the CPR and SMS texts the commands build; L13: day-plan checks, colours and SMS records.
public class TextTests
{
    static string Text(CommandSYLAVIO cmd)
    {
        byte[] s = new byte[2000];
        int n = cmd.GetCommand(s);
        return Encoding.ASCII.GetString(s, 0, n);
    }

    static bool Checked(string page)
    {
        return new CommandCPR().PassCRC(page.ToCharArray(), page.Length);
    }

    /// <summary>
    /// Plan 1 switches on at 07:00 and off at 08:15, plan 2 switches on at 20:00, and day 6
    /// defaults to plan 2.
    /// </summary>
    static Group Sample()
    {
        Group g = new Group("Test", 1, 12);
        g.FindCreateStep(1, 7 * 60, 1);
        g.FindCreateStep(1, 8 * 60 + 15, 0);
        g.FindCreateStep(2, 20 * 60, 1);
        g.SetDefaultPlan(6, 2);
        // Nineteen holidays: eighteen go in setup type 1, the last in type 2.
        for (int i = 0; i < 19; i++)
            g.theAP.FindCreateAnnualPlan(1, 12, 0, new DateTime(2027, 1, 1 + i), new DateTime(2027, 1, 1 + i));
        return g;
    }

    [Fact]
    public void L12_CPRTextsCarryAddressAndCheck()
    {
        string on = Text(new CommandCPR_Manual(1, 12, 5, true));
        // The text carries group 12, location 05 and 1 for on; changing the first argument from 1
        // to 3 puts a "2" right after the '@'.
        Assert.StartsWith("@M12051#", on);
        Assert.True(Checked(on));
        Assert.StartsWith("@2M12050#", Text(new CommandCPR_Manual(3, 12, 5, false)));

        Group g = Sample();
        Location loc = g.FindCreateLocation(5);
        string read = Text(new CommandCPR_Read(g));
        Assert.StartsWith("@R1200#", read);
        Assert.True(Checked(read));
        string sms = Text(new CommandSMS_Read(g, loc));
        Assert.StartsWith("@Z1205g00#", sms);
        // The SMS read is exactly 14 characters, check included.
        Assert.Equal(14, sms.Length);
        Assert.True(Checked(sms));
    }

    [Fact]
    public void L12_SMSSetupTextsCarryTheGroup()
    {
        Group g = Sample();
        Location loc = g.FindCreateLocation(5);

        string t1 = Text(new CommandSMS_SetupType1(g, loc));
        // Type 1 is 152 characters and is checked with the CP22 CRC instead of the CPR check. It
        // starts with its first annual plan at offset 10, and characters 136 to 142 hold the seven
        // default-plan digits, ending in 2 for day 6.
        Assert.Equal(152, t1.Length);
        Assert.StartsWith("$X00112051", t1);
        Assert.True(SYLAVIOConstants.CheckCP22_CRC(Encoding.ASCII.GetBytes(t1), 0, t1.Length));
        AnnualPlanCPX first = new AnnualPlanCPX(t1.ToCharArray(), 10);
        Assert.Equal(new DateTime(2027, 1, 1), first.StartTime);
        Assert.Equal("0111112", t1.Substring(136, 7));

        Location read = new Location(1, 12, 5);
        ParserSMS2 parser = new ParserSMS2(ref read);
        // ParserSMS2 fills the location's read clock as texts are added, and type 2 carries only
        // the nineteenth holiday.
        parser.AddString(Text(new CommandSMS_SetupType2(g, loc)));
        Assert.Equal(new DateTime(2027, 1, 19), read.GetReadClock().theAP.theAnnualPlans.Single().StartTime);

        int dpn = 1;
        // The starting day-plan number is passed by ref and comes back as 10 once the text has
        // been built.
        string t3 = Text(new CommandSMS_SetupType3(g, loc, ref dpn));
        Assert.Equal(10, dpn);
        parser.AddString(t3);
        DayPlan dp1 = read.GetReadClock().theDayPlans.Single(d => d.DayPlanNumber == 1);
        Assert.Equal(new[] { 7 * 60, 8 * 60 + 15 }, dp1.theSteps.Select(st => st.GetTotalMinutes()).ToArray());
        Assert.Equal(new[] { 1, 0 }, dp1.theSteps.Select(st => st.Relay1).ToArray());
        CommandSMS_SetupType3 check = new CommandSMS_SetupType3();
        // A fresh SetupType3 validates the built text and reports HasDayplan9 while doing so.
        Assert.Equal(1, check.IsValid(Encoding.ASCII.GetBytes(t3), t3.Length));
        Assert.True(check.HasDayplan9);

        Assert.StartsWith("$X00112054*", Text(new CommandSMS_SetupType4(g, loc)));

        // Plans past the thirty-six that types 1 and 2 hold are left out.
        for (int i = 19; i < 40; i++)
            g.theAP.FindCreateAnnualPlan(1, 12, 0, new DateTime(2027, 1, 1).AddDays(i), new DateTime(2027, 1, 1).AddDays(i));
        // After 21 more holidays, type 2 is still 143 characters long, because the extra plans are
        // not added to it.
        Assert.Equal(143, Text(new CommandSMS_SetupType2(g, loc)).Length);
    }

    [Fact]
    public void L13_DayplanCheckFindsTheFirstFault()
    {
        DayplanCheck check = new DayplanCheck();
        string msg = null;
        // Steps are added as unsorted (minutes, relay) pairs. In the first case, sorting gives 420
        // on, 480 off, 540 on, 600 off, so the code is 0. In the second, sorting ends 540 on, 600
        // on, giving 1; two offs give 2 and two steps at 420 give 4.
        Func<int[], int> run = steps =>
        {
            DayPlan dp = new DayPlan(1, 1, 1);
            for (int i = 0; i < steps.Length; i += 2) dp.AddStep(new Step(steps[i], steps[i + 1]));
            return check.Check(dp, out msg);
        };
        Assert.Equal(0, run(new[] { 480, 0, 420, 1, 540, 1, 600, 0 }));
        Assert.Equal(1, run(new[] { 600, 1, 420, 1, 480, 0, 540, 1 }));
        Assert.StartsWith("Consecutive ON steps at ", msg);
        Assert.Equal(2, run(new[] { 420, 0, 480, 0 }));
        Assert.Equal(4, run(new[] { 420, 1, 420, 0 }));
        Assert.StartsWith("Steps at same time at ", msg);
    }

    [Fact]
    public void L13_ColoursAndRecordOrder()
    {
        // Plan 3 maps to yellow and plan 102 to bisque, while 42 falls back to white.
        Assert.Equal(Color.Yellow, SYLAVIOColor.GetDayplanColor(3));
        Assert.Equal(Color.Bisque, SYLAVIOColor.GetDayplanColor(102));
        Assert.Equal(Color.White, SYLAVIOColor.GetDayplanColor(42));

        DateTime t = new DateTime(2026, 12, 14, 12, 0, 0);
        List<SMSReceive> rx = new List<SMSReceive>
        {
            new SMSReceive("2", "", 0, "b", t.AddMinutes(1), "310", 1),
            new SMSReceive("1", "", 0, "a", t, "310", 1),
            new SMSReceive("3", "", 0, "c", t.AddMinutes(2), "310", 1),
        };
        // The default comparer sorts by time, earliest first, and passing true reverses that
        // order.
        rx.Sort(new SMSReceiveComparer());
        Assert.Equal("abc", string.Concat(rx.Select(r => r.theMessage)));
        rx.Sort(new SMSReceiveComparer(true));
        Assert.Equal("cba", string.Concat(rx.Select(r => r.theMessage)));

        // A status-only record has no time of its own; it is still listed and shown.
        SMSReceive status = new SMSReceive("4", "Delivered", 0);
        // A status-only record logs its missing time and text as two empty trailing fields.
        Assert.EndsWith(",,", status.GetLogString());
        Assert.EndsWith("SMS received from .", status.GetDisplayString());

        // Messages made a second apart in the same minute, at the same hundredth, get their own ids.
        while (DateTime.Now.Second > 57) System.Threading.Thread.Sleep(100);
        SMSReceive made = new SMSReceive("a", "310");
        System.Threading.Thread.Sleep(1000);
        while ((DateTime.Now.Millisecond / 10).ToString("00") != made.TransID.Substring(made.TransID.Length - 2)) { }
        Assert.NotEqual(made.TransID, new SMSReceive("b", "310").TransID);

        List<SMSTransmit> tx = new List<SMSTransmit>
        {
            new SMSTransmit("1", "0", "", "310", "late", t.AddHours(1)),
            new SMSTransmit("2", "0", "", "310", "early", t),
        };
        // SMSTransmit sorting follows the same rule: earliest first by default, latest first with
        // true.
        tx.Sort(new SMSTransmitComparer());
        Assert.Equal("early", tx[0].theMessage);
        tx.Sort(new SMSTransmitComparer(true));
        Assert.Equal("late", tx[0].theMessage);
    }
}
