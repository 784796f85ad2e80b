/*
 * Checks FileData against the example data set. It covers values and checksums after loading, a
 * save and reload round trip, lookups by number, node and IP, the tree drawn from it, and groups
 * copied by constructor or SetData. Every test starts from a fresh Library.Data so that changes do
 * not carry over.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using FENLALIO;
using Xunit;

// L1-L4: the CSV data set of the example, loaded, saved, looked up and drawn.
public class DataSetTests
{
    [Fact]
    public void L1_ReadDataLoadsTheSetWithItsFileChecksums()
    {
        FileData fd = Library.Data();
        Group g = fd.FindGroup(1, 1);
        Assert.Equal("Main Street", g.GroupName);
        Assert.Equal(2, g.theLocations.Count);
        Assert.Equal(4, g.FindDayPlan(1).theSteps.Count);
        Assert.Equal("Early school", g.FindDayPlan(2).DayPlanName);
        Assert.Equal(2, g.GetDefaultPlan(6));
        Assert.Equal(2, g.GetCalendarPlan(new DateTime(2027, 3, 15)));
        Assert.True(g.InsideVacationPlan(new DateTime(2027, 7, 4)));
        Assert.Equal("310150000000012", fd.FindLocation(1, 1, 2).IMSI);
        // The file checksums are set by ReadData, and they differ between the group and location
        // files.
        Assert.NotEqual(0, fd.theStepsCRC);
        Assert.NotEqual(fd.theGroupsCRC, fd.theLocationsCRC);
    }

    [Fact]
    public void OverrideIsSwitchedOnlyByAValueAboveZero()
    {
        FileData fd = Library.Data();
        // Group (1,1) has no override switched on, while group (1,2) has one with two steps.
        Assert.False(fd.FindGroup(1, 1).theOverride.Enabled);
        Assert.True(fd.FindGroup(1, 2).theOverride.Enabled);
        Assert.Equal(2, fd.FindGroup(1, 2).theOverride.theSteps.Count);
    }

    /// <summary>
    /// Renames a group, adds a step to plan 2 and adds an annual plan with an impossible start day.
    /// It then saves and expects a fresh FileData on the same folder to read the changes back.
    /// </summary>
    [Fact]
    public void L2_SavedSetIsWhatIsReadBack()
    {
        FileData fd = Library.Data();
        ushort steps = fd.theStepsCRC;
        fd.FindGroup(1, 2).GroupName = "Park Lane";
        fd.FindGroup(1, 1).FindDayPlan(2).FindCreateStep(1200, 1);
        // A plan whose start date is not a date is not written out day by day from year 1.
        fd.FindGroup(1, 1).theAP.FindCreateAnnualPlan(1, 1, 2, 2027, 2, 30, 2027, 3, 2);
        fd.SaveData();
        // The 100-line bound shows that the bad plan did not expand into day-by-day rows.
        Assert.True(File.ReadAllLines(Path.Combine(fd.BasePath, "dayplan.csv")).Length < 100);
        // The sorted listing must be exactly the six CSV files, with nothing else left in the
        // folder.
        Assert.Equal(new[] { "dayplan.csv", "groups.csv", "locations.csv", "override.csv", "profile.csv", "steps.csv" },
            Directory.GetFiles(fd.BasePath).Select(Path.GetFileName).OrderBy(n => n).ToArray());
        // Adding a step changes the steps checksum at save. The reloaded checksums must equal the
        // ones computed at save.
        Assert.NotEqual(steps, fd.theStepsCRC);

        FileData back = new FileData(fd.BasePath);
        back.ReadData();
        Assert.Equal("Park Lane", back.FindGroup(1, 2).GroupName);
        // Plan 2 had two steps before the one added here.
        Assert.Equal(3, back.FindGroup(1, 1).FindDayPlan(2).theSteps.Count);
        Assert.Equal("310150000000031", back.FindLocation(2, 1, 1).IMSI);
        Assert.Equal(2, back.FindGroup(1, 1).GetCalendarPlan(new DateTime(2027, 3, 15)));
        Assert.Equal(fd.theStepsCRC, back.theStepsCRC);
        Assert.Equal(fd.theGroupsCRC, back.theGroupsCRC);
    }

    [Fact]
    public void L3_LookUps()
    {
        FileData fd = Library.Data();
        Assert.Equal(2, fd.FindMasterGroup(1).theGroups.Count);
        // Numbers that do not exist give null rather than throwing.
        Assert.Null(fd.FindMasterGroup(3));
        Assert.Null(fd.FindGroup(2, 2));
        Assert.Equal("Harbour Rd", fd.FindLocation(2, 1, 1).Name);
        Assert.Null(fd.FindLocation(1, 2, 2));
        Location loc = fd.FindLocation(1, 2, 1);
        // Looking up by location returns the same Group instance, not a copy.
        Assert.Same(fd.FindGroup(1, 2), fd.FindGroup(loc));

        List<string> ips = new List<string> { "127.0.0.12" };
        fd.FillIPList(ref ips);
        // FillIPList appends the clock IPs that are missing. The one already present stays first
        // and is not repeated.
        Assert.Equal(new[] { "127.0.0.12", "127.0.0.11", "127.0.0.13", "127.0.0.14" }, ips);

        // Nothing has been read from the clocks yet.
        Assert.True(fd.ErrorReport());
        // With nothing read from the clocks, these flags keep their defaults.
        Assert.True(fd.ValidateMF);
        Assert.False(fd.SendTime3AM);

        // A location made with a clock type's name has that type.
        Assert.Equal(1, fd.FindGroup(1, 1).FindCreateLocation(9, "New", "127.0.0.19", "Signal", "AP22", "Unassigned", "Unassigned").ClockType);
    }

    [Fact]
    public void L4_MainTreeIsFilledAndItsNodesLeadBack()
    {
        FileData fd = Library.Data();
        TreeView tv = new TreeView();
        fd.FillMainTree(tv, true);
        // Top-level nodes are the groups, in data order and labelled by name.
        Assert.Equal(new[] { "Main Street", "Park Avenue", "Harbour" }, tv.Nodes.Cast<TreeNode>().Select(n => n.Text).ToArray());

        TreeNode park = tv.Nodes[1];
        Assert.Same(fd.FindGroup(1, 2), fd.FindGroup(park));
        TreeNode locations = park.Nodes.Cast<TreeNode>().Single(n => n.Text == "Locations");
        // Location nodes sit under a "Locations" child and lead back to the same Location
        // instance.
        Assert.Same(fd.FindLocation(1, 2, 1), fd.FindLocation(locations.Nodes[0]));

        // The group is drawn as a clock would receive it: its day plans and defaults.
        TreeNode programming = tv.Nodes[0].Nodes[0];
        Assert.Contains(programming.Nodes.Cast<TreeNode>(), n => n.Text == "Day Plan(s)" && n.Nodes.Count == 2);
        Assert.Contains(programming.Nodes.Cast<TreeNode>(), n => n.Text == "Default Plans");

        // A group whose name starts another's does not claim that group's nodes.
        fd.FindGroup(1, 1).GroupName = "Park";
        tv.Nodes.Clear();
        fd.FillMainTree(tv, true);
        // After the rename, the second group's node still leads back to group (1,2).
        Assert.Same(fd.FindGroup(1, 2), fd.FindGroup(tv.Nodes[1].Nodes[0]));
    }

    [Fact]
    public void CopiedGroupsKeepOverrideAndEveryLocation()
    {
        FileData fd = Library.Data();
        Group park = fd.FindGroup(1, 2);
        Location loc = park.theLocations[0];
        byte[] source = new byte[200];
        byte[] copy = new byte[200];
        // Compares only the bytes each GetCommand reports writing. A copy made by the Group
        // constructor must give the same setup command as the original.
        Assert.Equal(source.Take(new CommandSMS_SetupType1(park, loc).GetCommand(source)), copy.Take(new CommandSMS_SetupType1(new Group(park), loc).GetCommand(copy)));

        // The location bitmap reaches location 103.
        park.theLocations.Add(new Location(1, 2, 101));
        Group to = new Group(1, 9);
        // SetData copies every location, including number 101 added just above.
        to.SetData(park);
        Assert.NotNull(to.FindLocation(101));
    }
}
