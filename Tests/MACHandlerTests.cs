/*
 * Checks MACHandler, which offers the lowest serial number not yet recorded in E2SerialNumbers.csv
 * and appends a number once it is marked used. The constructor deletes the file so each test
 * starts with no numbers in use. The assembly-level attribute stops tests from running in parallel
 * and sharing that file.
 */
using System;
using System.IO;
using EvdeNix;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class MACHandlerTests
{
    public MACHandlerTests()
    {
        File.Delete(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "E2SerialNumbers.csv"));
    }

    [Fact]
    public void FreeNumberIsOfferedAndCountsAsUsedOnlyOnceRecorded()
    {
        MACHandler macs = new MACHandler();
        // Offering a number does not reserve it, so asking twice gives 1 both times; with 1 and 3
        // recorded, the gap at 2 is offered next.
        Assert.Equal("1", macs.GetEmptyMAC());
        Assert.Equal("1", macs.GetEmptyMAC());
        macs.SetMACUsed("1");
        macs.SetMACUsed("3");
        Assert.Equal("2", macs.GetEmptyMAC());
    }

    [Fact]
    public void NotProgrammedBlankAndRepeatsAreNotRecordedAndUsedNumbersSurvive()
    {
        MACHandler macs = new MACHandler();
        // 0, a blank and a repeat are all skipped, so the file keeps one line, and a new
        // MACHandler reads it back and offers 2.
        macs.SetMACUsed("0");
        macs.SetMACUsed(" ");
        macs.SetMACUsed("1");
        macs.SetMACUsed("1");
        Assert.Equal(new[] { "1" }, File.ReadAllLines(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "E2SerialNumbers.csv")));
        Assert.Equal("2", new MACHandler().GetEmptyMAC());
    }
}
