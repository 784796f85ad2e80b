using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using FENLALIO;
using LibraryConstants;
using Xunit;

// Helpers for the library tests: the sample data set, a host for the connection handlers, a client.
public static class Library
{
    /// <summary>A fresh copy of the example's data set (Example/data) in its own folder.</summary>
    public static string DataCopy()
    {
        string dir = Path.Combine(Path.GetTempPath(), "sylavio-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        foreach (string f in Directory.GetFiles(Path.Combine(E2Bench.Root(), "Example", "data")))
            File.Copy(f, Path.Combine(dir, Path.GetFileName(f)));
        return dir;
    }

    public static FileData Data()
    {
        FileData fd = new FileData(DataCopy());
        fd.ReadData();
        return fd;
    }

    /// <summary>A host's part: a listener on 127.0.0.1 and one handler per connection on its SendThread.</summary>
    public static int Serve(Func<TcpListener, Action> handler)
    {
        TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        Thread t = new Thread(() =>
        {
            while (true) new Thread(new ThreadStart(handler(listener))).Start();
        });
        t.IsBackground = true;
        t.Start();
        return ((IPEndPoint)listener.LocalEndpoint).Port;
    }

    public static int ServeCP22(FileData fd)
    {
        return Serve(l => new ParserCP22(ref l, ref fd, true).SendThread);
    }

    /// <summary>"$" + payload + "*" + XOR check, as the library frames it.</summary>
    public static byte[] Frame(params byte[] payload)
    {
        byte[] f = new byte[payload.Length + 4];
        SYLAVIOConstants.BuildCP22_CRC(payload, payload.Length, f);
        return f;
    }

    public static byte[] Frame(string head, params byte[] rest)
    {
        List<byte> p = new List<byte>(Encoding.ASCII.GetBytes(head));
        p.AddRange(rest);
        return Frame(p.ToArray());
    }

    /// <summary>
    /// Sends request on a new connection, then collects what comes back until done says so or the
    /// time is up.
    /// </summary>
    public static byte[] Ask(int port, byte[] request, Func<byte[], bool> done, int seconds)
    {
        List<byte> got = new List<byte>();
        using (Socket s = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp))
        {
            s.Connect(IPAddress.Loopback, port);
            s.Send(request);
            DateTime end = DateTime.Now.AddSeconds(seconds);
            byte[] buf = new byte[4000];
            while (DateTime.Now < end && !done(got.ToArray()))
            {
                if (s.Poll(100000, SelectMode.SelectRead))
                {
                    int n = s.Receive(buf);
                    if (n == 0) break;
                    for (int i = 0; i < n; i++) got.Add(buf[i]);
                }
            }
        }
        return got.ToArray();
    }

    /// <summary>Frames a payload whose two bytes at index at (and at + 1) give the frame's length.</summary>
    public static byte[] Sized(int at, string head, params byte[] rest)
    {
        byte[] f = Frame(head, rest);
        f[at] = (byte)(f.Length / 256);
        f[at + 1] = (byte)(f.Length % 256);
        return Frame(f.Skip(1).Take(f.Length - 4).ToArray());
    }

    /// <summary>True once data is one whole frame whose check is right.</summary>
    public static bool Complete(byte[] d)
    {
        return d.Length > 4 && SYLAVIOConstants.CheckCP22_CRC(d, 0, d.Length);
    }

    /// <summary>The whole "$S" frames in data, split by their length fields.</summary>
    public static List<byte[]> SFrames(byte[] data)
    {
        List<byte[]> frames = new List<byte[]>();
        int start = 0;
        while (start + 7 <= data.Length && start + data[start + 5] * 256 + data[start + 6] <= data.Length)
        {
            byte[] f = new byte[data[start + 5] * 256 + data[start + 6]];
            Array.Copy(data, start, f, 0, f.Length);
            frames.Add(f);
            start += f.Length;
        }
        return frames;
    }

    public static byte[] Bytes(string s)
    {
        return Encoding.ASCII.GetBytes(s);
    }

    public static string Ascii(byte[] b)
    {
        return Encoding.ASCII.GetString(b);
    }
}

/// <summary>CP22 clocks of the sample data set on 127.0.0.11-14 port 2001 (stubs/tsce2_unit.py).</summary>
public sealed class Clocks : IDisposable
{
    private Process stand;

    public Clocks()
    {
        stand = E2Bench.Start("python3", "stubs/tsce2_unit.py --clock 127.0.0.11 --clock 127.0.0.12 --clock 127.0.0.13 --clock 127.0.0.14");
    }

    public void Dispose()
    {
        stand.Kill();
        stand.WaitForExit();
    }
}

[CollectionDefinition("clocks")]
public class ClocksCollection : ICollectionFixture<Clocks> { }
