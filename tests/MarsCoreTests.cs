/*
 * Unit tests for core helpers that need no network: a timer manager driven by an injected clock, a
 * byte reader over little-endian buffers, an in-place sorter, a growable ring buffer, an integer
 * wrapper that checks its stored value, a key/value settings loader, a server clock and two
 * logging helpers. Tests that touch static engine or clock state share the "Engine" collection, so
 * xUnit runs them one after another rather than in parallel.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using Mars.Core;
using Xunit;

public class MarsCoreTests
{
    [Fact]
    public void TimerMgrFiresDueTimersOnceEarliestFirst()
    {
        // The clock is a lambda over this local, so assigning now moves time without waiting; the
        // due times here are 1300 for "late" and 1100 for "early".
        long now = 1000;
        var mgr = new TimerMgr(() => now);
        var fired = new List<object>();
        mgr.SetTimer("late", 300, s => fired.Add(s), "late");
        mgr.SetTimer("early", 100, s => fired.Add(s), "early");
        int gone = mgr.SetTimer("gone", 50, s => fired.Add(s), "gone");
        // DeleteTimer takes the id SetTimer returned; this timer would have been due at 1050, so
        // it would otherwise fire at 1200.
        mgr.DeleteTimer(gone);
        // At 1200 only "early" (due 1100) is due; "late" (due 1300) waits.
        now = 1200;
        mgr.Schedule();
        Assert.Equal(new object[] { "early" }, fired);
        now = 2000;
        mgr.Schedule();
        // The second Schedule at the same time fires nothing, and the count below is zero, so a
        // fired timer is removed.
        mgr.Schedule();
        Assert.Equal(new object[] { "early", "late" }, fired);
        Assert.Equal(0, mgr.GetExistedTimerCount());
    }

    [Fact]
    public void TimerMgrRejectsNegativeDelayAndKeepsRunningAfterAThrowingCallback()
    {
        long now = 0;
        var mgr = new TimerMgr(() => now);
        Assert.Throws<ArgumentException>(() => mgr.SetTimer("x", -1, s => { }));
        bool ran = false;
        // Both timers have delay 0, so both are due at time 0; ran is still set although the other
        // due timer throws in the same Schedule call.
        mgr.SetTimer("bad", 0, s => throw new InvalidOperationException());
        mgr.SetTimer("good", 0, s => ran = true);
        mgr.Schedule();
        Assert.True(ran);
    }

    [Fact]
    public void PacketReaderReadsNumbersStringsBuffersAndRecords()
    {
        // BinaryWriter writes little-endian; the three fixed string forms get length prefixes of
        // 1, 2 and 4 bytes.
        var ms = new MemoryStream();
        var w = new BinaryWriter(ms);
        w.Write((short)-2); w.Write(0x12345678); w.Write(-5L); w.Write((byte)1);
        w.Write((byte)2); w.Write(Encoding.UTF8.GetBytes("hi"));
        w.Write((ushort)3); w.Write(Encoding.UTF8.GetBytes("abc"));
        w.Write(4u); w.Write(Encoding.UTF8.GetBytes("four"));
        // The var-length prefix 2 counts UTF-8 bytes, and "é" takes two bytes in UTF-8.
        w.Write((byte)2); w.Write(Encoding.UTF8.GetBytes("é"));
        w.Write((byte)3); w.Write(new byte[] { 7, 8, 9 });
        w.Write((byte)42);
        // self-describing record: count, then each "type:name" string with its value
        w.Write((byte)2);
        // Each field name is itself a 1-byte-length string (8 bytes for "number:n"); the part
        // before the colon decides how the value is read, here a 4-byte int 77 and then a
        // 1-byte-length string "v".
        w.Write((byte)8); w.Write(Encoding.UTF8.GetBytes("number:n")); w.Write(77);
        w.Write((byte)8); w.Write(Encoding.UTF8.GetBytes("string:s")); w.Write((byte)1); w.Write(Encoding.UTF8.GetBytes("v"));
        // keyed record
        w.Write(9L); w.Write((ushort)65535);
        var r = new PacketReader(ms.ToArray());
        Assert.Equal(-2, r.ReadInt16());
        Assert.Equal(0x12345678, r.ReadInt32());
        Assert.Equal(-5L, r.ReadInt64());
        Assert.True(r.ReadBool());
        Assert.Equal("hi", r.ReadString());
        Assert.Equal("abc", r.ReadString2());
        Assert.Equal("four", r.ReadString4());
        Assert.Equal("é", r.ReadVarLenString());
        Assert.Equal(new byte[] { 7, 8, 9 }, r.ReadVarLenBuffer());
        Assert.Equal(42u, r.ReadVarLenUint32());
        var db = r.ReadDbase();
        Assert.Equal(77, db.Query("n"));
        Assert.Equal("v", db.Query("s"));
        // With keys and types given, the data carries no count or names: "number64" reads 8 bytes
        // and "unumber16" reads 2, giving 9L and 65535 as a ushort.
        var keyed = r.ReadDbase(null, new[] { "a", "b" }, new[] { "number64", "unumber16" });
        Assert.Equal(9L, keyed.Query("a"));
        Assert.Equal((ushort)65535, keyed.Query("b"));
        // Seek equal to Length shows every written byte was consumed.
        Assert.Equal(r.Length, r.Seek);
        // An unknown type name yields null instead of throwing.
        Assert.Null(r.Read("nosuchtype"));
    }

    [Fact]
    public void PacketReaderRejectsLengthPastTheEnd()
    {
        // This reader sees only the 2 bytes from offset 2, {1, 2}, so the little-endian ushort is
        // 0x0201 and the leading 10 and 0 lie outside it.
        var r = new PacketReader(new byte[] { 10, 0, 1, 2 }, 2, 2);
        // The prefix asks for 5 bytes but only 1 follows, so the read throws instead of returning
        // a short buffer.
        Assert.Throws<IndexOutOfRangeException>(() => new PacketReader(new byte[] { 5, 1 }).ReadVarLenBuffer());
        Assert.Equal((ushort)0x0201, r.ReadUint16());
    }

    [Fact]
    public void QuickSortXSortsInPlaceAndStablyByScore()
    {
        var nums = new List<int> { 5, 1, 4, 1, 3 };
        // The comparison sort is ascending by default and false reverses it; the list itself is
        // reordered.
        QuickSortX.SortX(nums, (a, b) => a.CompareTo(b));
        Assert.Equal(new[] { 1, 1, 3, 4, 5 }, nums);
        QuickSortX.SortX(nums, (a, b) => a.CompareTo(b), false);
        Assert.Equal(new[] { 5, 4, 3, 1, 1 }, nums);
        var words = new List<string> { "bb", "a", "cc", "d", "ee" };
        // Sorting by a ulong key keeps equal keys in input order: lengths 2,1,2,1,2 become "a",
        // "d", "bb", "cc", "ee".
        QuickSortX._QuickSortX(words, s => (ulong)s.Length);
        Assert.Equal(new[] { "a", "d", "bb", "cc", "ee" }, words);
        QuickSortX._QuickSortX(words, s => (ulong)s.Length, false);
        // Descending is checked only by length, so the order among equal keys is not asserted.
        Assert.Equal(new[] { 2, 2, 2, 1, 1 }, words.ConvertAll(s => s.Length));
    }

    [Fact]
    public void RingBufferGrowsAndKeepsOrderAcrossTheWrap()
    {
        // After writing 3 and reading 2 one byte remains; writing 6 more needs room for 7, more
        // than the capacity 4, so the buffer must grow while keeping byte 3 first.
        var rb = new RingBuffer(4);
        rb.Write(new byte[] { 1, 2, 3 });
        var buf = new byte[2];
        Assert.Equal(2, rb.Read(buf));
        rb.Write(new byte[] { 4, 5, 6, 7, 8, 9 });
        var all = new byte[10];
        // Read returns how many bytes it copied, fewer than the 10-byte target when fewer are
        // stored, and 0 once empty.
        Assert.Equal(7, rb.Read(all));
        Assert.Equal(new byte[] { 3, 4, 5, 6, 7, 8, 9 }, all[..7]);
        Assert.Equal(0, rb.Read(all));
        Assert.ThrowsAny<Exception>(() => new RingBuffer(0));
    }

    [Fact]
    public void EncryptIntEqualsItsValueAndThrowsOnTampering()
    {
        // The int converts implicitly, arithmetic and comparison work with plain ints, and equal
        // values hash alike so the set lookup finds them.
        EncryptInt v = 41;
        v = v + 1;
        Assert.True(v == 42);
        Assert.Contains((EncryptInt)42, new HashSet<EncryptInt> { v });
        string reported = null;
        // ValueCheckAbnormal is static, so it is reset to null below before the assert to keep
        // this handler out of other tests.
        EncryptInt.ValueCheckAbnormal = s => reported = s;
        object boxed = v;
        var f = typeof(EncryptInt).GetField("val", BindingFlags.NonPublic | BindingFlags.Instance);
        // Flipping the low bit of the private stored field, and nothing else, makes the next
        // conversion to int call the handler with "checkValue" and throw MemoryCheatException.
        f.SetValue(boxed, (int)f.GetValue(boxed) ^ 1);
        var tampered = (EncryptInt)boxed;
        Assert.Throws<MemoryCheatException>(() => (int)tampered);
        EncryptInt.ValueCheckAbnormal = null;
        Assert.Equal("checkValue", reported);
    }

    [Fact]
    public void PropertiesLoadsTextAndCommandLine()
    {
        var p = new Properties();
        // Lines starting with # are skipped, keys and values are trimmed, "\t" becomes a tab, "\="
        // keeps an equals sign in the key, ':' or a space also separates key from value, and a
        // trailing backslash with no following line stays in the value.
        p.LoadFromText(new StringReader("# comment\n  name = x\\ty\nA\\=b:c\nport 80\ndir = cache\\\n"));
        // Only "-D" tokens are taken, and the value is everything after the first '=', so url gets
        // "a=b" and port 81 replaces the 80 from the text.
        p.LoadFromCommandLine("run -Dport=81 -Dis_test=TRUE -Durl=a=b");
        // Keys are looked up without regard to case.
        Assert.Equal("x\ty", p.GetProperty("NAME", null));
        Assert.Equal("c", p.GetProperty("a=b", null));
        Assert.Equal("cache\\", p.GetProperty("dir", null));
        Assert.Equal(81, p.GetPropertyInt("port", 0));
        Assert.Equal("a=b", p.GetProperty("url", null));
        Assert.True(p.IsTest());
        Assert.Equal(7, p.GetPropertyInt("missing", 7));
        // A "-D" token with no '=' throws.
        Assert.Throws<FormatException>(() => p.LoadFromCommandLine("-Dbroken"));
    }
}

[Collection("Engine")]
public class TimeMgrTests
{
    [Fact]
    public void ServerTimeFollowsLocalClockShiftAndScale()
    {
        long local = 500000;
        var tm = new TimeMgr();
        // The private LocalDateMgr is replaced with one that reads this local variable, so the
        // test sets the local clock directly.
        typeof(TimeMgr).GetField("LocalDateMgr", BindingFlags.NonPublic | BindingFlags.Instance)
            .SetValue(tm, new DateMgr(0, () => local / 1000, () => local));
        // Passing the server time less DefaultDelay makes the synced time 100000 at local 500000;
        // the zone offset is handed on to the static DateMgr.Game.
        tm.SetServerTimeInfo(100000 - TimeMgr.DefaultDelay, 28800, 1, 0, 5);
        Assert.Equal(28800, DateMgr.Game.ZoneOffset);
        local += 2000;
        // After 2000 of local time, 107000 is 100000 + 2000 + 5000; the extra 5000 matches the
        // last argument 5 and stays through the later one-argument calls.
        Assert.Equal(107000, DateMgr.Game.GetMicroSecond());
        // GetTime gives the same time in thousands: 107000 becomes 107.
        Assert.Equal(107, tm.GetTime());
        // resync past MIN_GAP only
        tm.SetServerTimeInfo(107000 + TimeMgr.MIN_GAP - 1);
        local += 1000;
        // This report is too close to the running time to be applied, so the clock only advances
        // by the 1000 of local time to 108000.
        Assert.Equal(108000, tm.GetMicroSecond());
        tm.SetServerTimeInfo(200000 - TimeMgr.DefaultDelay);
        // A report far off is applied at once: 200000 plus the same 5000 gives 205000 with no
        // local time passing.
        Assert.Equal(205000, tm.GetMicroSecond());
        // scale 3 from second 210 on
        DateMgr.Game.SetTimeScale(3, 210);
        local += 10000;
        // Of the 10000 local, the first 5000 takes the time from 205000 to 210000 at normal speed,
        // and the other 5000 runs three times faster, giving 225000.
        Assert.Equal(210000 + 5000 * 3, tm.GetMicroSecond());
        // DateMgr.Game is static, so it is cleared for the other tests in the collection.
        DateMgr.Game = null;
    }
}

[Collection("Engine")]
public class MarsCoreLogTests
{
    /// <summary>
    /// Resets the engine loop and returns a list filled from the engine log event as "type:
    /// message"; the lock is there because one test logs from a worker thread.
    /// </summary>
    static List<string> Capture()
    {
        UnityEngine.EngineLoop.Reset();
        var logs = new List<string>();
        UnityEngine.Application.logMessageReceived += (c, s, t) => { lock (logs) logs.Add(t + ": " + c); };
        return logs;
    }

    [Fact]
    public void ThreadUtilSendsAThreadsExceptionToLogMgr()
    {
        var logs = Capture();
        // NewBg returns an unstarted background thread; in .NET an exception left unhandled on a
        // thread ends the process, so this body's exception must be caught and reported as an
        // Exception entry for Join to return and the test to go on.
        var th = ThreadUtil.NewBg("worker", () => throw new InvalidOperationException("boom"));
        Assert.True(th.IsBackground);
        th.Start();
        Assert.True(th.Join(5000));
        Assert.Contains(logs, l => l.StartsWith("Exception: ") && l.Contains("boom"));
    }

    [Fact]
    public void TimeDebuggerWarnsOnlyPastItsThreshold()
    {
        var logs = Capture();
        var td = new TimeDebugger("TimerMgr");
        Action cb = () => System.Threading.Thread.Sleep(30);
        // Begin is called once, so both End calls measure from it; 30 ms of sleep is under the
        // 10000 threshold and over 10, so only the second End logs, as a Warning prefixed by the
        // constructor's name and the label.
        td.Begin();
        cb();
        td.End(cb, "slow", 10000);
        Assert.Empty(logs);
        td.End(cb, "slow", 10);
        Assert.Single(logs);
        Assert.StartsWith("Warning: TimerMgr: slow", logs[0]);
    }
}
