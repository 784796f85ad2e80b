/*
 * Builds CPR pages with correct check characters, feeds them through IsValid one character at a
 * time as a receiver would, then checks that annual, day plan and default pages end up in a
 * location's read clock. The tests expect Feed to return 1 for a good page and 2 for one whose
 * check was altered.
 */
using System;
using FENLALIO;
using Xunit;

// Received CPR pages (Groups.cs): fed one character at a time as they come in, then decoded into
// a location's read clock.
public class CPRPageTests
{
    // A page: seven header characters, the body, '#' and the four check characters of GetEnd.
    static char[] Page(string body)
    {
        string page = "@1A0000" + body + "#";
        byte[] b = new byte[page.Length + 4];
        for (int i = 0; i < page.Length; i++) b[i] = (byte)page[i];
        // GetEnd writes the four check characters after index page.Length, so b is four bytes
        // longer. IsValid takes chars, so the bytes are copied back.
        new CommandCPR().GetEnd(b, page.Length);
        char[] c = new char[b.Length];
        for (int i = 0; i < b.Length; i++) c[i] = (char)b[i];
        return c;
    }

    static int Feed(CommandCPR cmd, char[] page)
    {
        int rc = 0;
        // ct starts at 1 and grows, so each call sees one more received character. The loop stops
        // at the first nonzero answer and returns 0 if the page never settled.
        for (int ct = 1; ct <= page.Length && rc == 0; ct++) rc = cmd.IsValid(page, ct);
        return rc;
    }

    [Fact]
    public void AnnualPageLandsInTheLocation()
    {
        // 2027-03-15 to 2027-03-20 on day plan 4, then eleven unused entries.
        char[] page = Page("3FH3KH4" + new string('*', 77));
        CommandCPR_CP22_Annual cmd = new CommandCPR_CP22_Annual(1, 'a');
        Assert.Equal(1, Feed(cmd, page));
        Location loc = new Location(1, 1, 1);
        // Plan 9 goes in first, so the single plan left afterwards shows the page replaced the
        // existing plans instead of adding to them.
        loc.GetReadClock().theAP.AddAnnualPlan(new AnnualPlanCPX(9, DateTime.Now, DateTime.Now));
        cmd.HandleLocation(ref loc);
        AnnualPlanCPX ap = Assert.Single(loc.GetReadClock().theAP.theAnnualPlans);
        Assert.Equal(new DateTime(2027, 3, 15), ap.StartTime.Date);
        Assert.Equal(new DateTime(2027, 3, 20), ap.EndTime.Date);
        Assert.Equal(4, ap.DayPlanNumber);

        // The page's tree lists the same entry under its calendar events.
        System.Windows.Forms.TreeView tv = new System.Windows.Forms.TreeView();
        cmd.DrawMainTree(tv, tv.Nodes.Add("pages"));
        Assert.Single(tv.Nodes[0].Nodes[0].Nodes[2].Nodes);
    }

    [Fact]
    public void DayplanAndDefaultPagesLandInTheLocation()
    {
        Location loc = new Location(1, 1, 1);
        CommandCPR_CP22_Dayplan dp = new CommandCPR_CP22_Dayplan(1);
        Assert.Equal(1, Feed(dp, Page("22GUqA")));
        dp.HandleLocation(ref loc);
        CommandCPR_CP22_Default df = new CommandCPR_CP22_Default(1);
        Assert.Equal(1, Feed(df, Page("0222220")));
        df.HandleLocation(ref loc);

        DayPlan plan = Assert.Single(loc.GetReadClock().theDayPlans);
        Assert.Equal(2, plan.DayPlanNumber);
        Assert.Equal(6 * 60 + 30, plan.theSteps[0].GetTotalMinutes());
        Assert.Equal(1, plan.theSteps[0].Relay1);
        Assert.Equal(16 * 60 + 10, plan.theSteps[1].GetTotalMinutes());
        Assert.Equal(0, plan.theSteps[1].Relay1);
        Assert.Equal(2, loc.GetReadClock().theDefaultPlan.GetDefaultPlan(1));
        Assert.Equal(0, loc.GetReadClock().theDefaultPlan.GetDefaultPlan(6));
    }

    [Fact]
    public void PageWithAWrongCheckIsRefused()
    {
        char[] page = Page("0222220");
        // This keeps the body but breaks the check.
        page[page.Length - 1]++;
        Assert.Equal(2, Feed(new CommandCPR_CP22_Default(1), page));
    }
}
