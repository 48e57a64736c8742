/*
 * Checks the table readers of GConfigEx, GConfig, MultiIntCfgHelper and Localize against the JSON
 * tables under cfg/ and localize.json. Rows come back as Dbase objects that are listed, keyed by
 * one to three columns, grouped, or queried column by column. A content set can redirect a table
 * file to another file. The tests that change the redirection, the GConfig root or the language
 * reset them in finally blocks.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Mars.Core;
using Xunit;

[Collection("Engine")]
public class ConfigTests
{
    [Fact]
    public void GConfigExReadsAndGroupsTableFiles()
    {
        // The second argument lists keys to drop from each row, so desc is absent.
        Dbase[] rows = GConfigEx.ReadListDbase("cfg/item.json", new[] { "desc" });
        Assert.Equal(4, rows.Length);
        Assert.False(rows[0].ContainsKey("desc"));
        Assert.Equal(new[] { 1, 2 }, rows[0].Query<int[]>("tags"));
        Assert.Equal(0.5f, rows[3].QueryFloat("rate"));
        Assert.Equal("铁剑", GConfigEx.ReadDictDbase<int>("cfg/item.json", "id", null)[2].QueryString("name"));
        // Keyed first by type and then by id, and the ids under type 1 come back in the order 1,
        // 2.
        var byTypeId = GConfigEx.ReadDictDbase<int, int>("cfg/item.json", "type", "id", null);
        Assert.Equal(new[] { 1, 2 }, byTypeId[1].Keys);
        var byTypeLv = GConfigEx.ReadDictDbase<int, int, int>("cfg/item.json", "type", "lv", "id", null);
        Assert.Equal(3, byTypeLv[2][1][3].QueryInt("id"));
        var groups = GConfigEx.ReadDictListDbase<int>("cfg/item.json", "type", null);
        Assert.Equal(2, groups[1].Count);
        Assert.Equal(new List<int> { 100, 800 }, GConfigEx.TheBatchQuery<int, int>(groups, "price")[1]);
        Assert.Equal(800, GConfigEx.TheMaxInt(rows, "price"));
        Assert.Equal(int.MinValue, GConfigEx.TheMaxInt(new Dbase[0], "price"));
        Assert.Equal("布甲", GConfigEx.TheSelect<string>(rows, "name")[2]);
        Assert.Equal(new List<int> { 1, 2, 4 }, GConfigEx.TheSelectCond<int, int>(rows, "id", "type", new[] { 1, 3 }));
        Assert.Single(GConfigEx.TheSelectAllCond(rows, "lv", new[] { 5 }));
        // The names come back in the order asserted, which is not numeric order, and a missing
        // folder gives null.
        Assert.Equal(new[] { "250.json", "100.json", "400.json" }, GConfigEx.GetFiles("cfg/monster"));
        Assert.Null(GConfigEx.GetFiles("cfg/none"));
        // The missing file in the list is skipped while the other two add up to 4 rows, yet a
        // single missing file gives null here and an empty dictionary from ReadDictDbase.
        Assert.Equal(4, GConfigEx.ReadListDbase(new[] { "cfg/monster/100.json", "cfg/none.json", "cfg/monster/250.json" }, null).Length);
        Assert.Null(GConfigEx.ReadListDbase("cfg/none.json", null));
        Assert.Empty(GConfigEx.ReadDictDbase<int>("cfg/none.json", "id", null));
        Assert.Equal("cn", GConfigEx.ReadDbase("localize.json").QueryString("language"));
    }

    [Fact]
    public void GConfigExRedirectsTablesOfTheContentSet()
    {
        var dict = new Dictionary<string, Dictionary<string, string>>();
        // The convert table is read into set, then file, then replacement file before it is
        // installed.
        foreach (var row in GConfigEx.ReadListDbase(GConfigEx.CFG_CONVERT_FILE, null))
        {
            var set = row.QueryString("set");
            if (!dict.ContainsKey(set))
                dict[set] = new Dictionary<string, string>();
            dict[set][row.QueryString("file")] = row.QueryString("convert");
        }
        try
        {
            GConfigEx.SetCfgConvertDict(dict, "oversea");
            Assert.Equal("Wooden Sword", GConfigEx.ReadDictDbase<int>("cfg/item.json", "id", null)[1].QueryString("name"));
            Assert.Equal(2, GConfigEx.ReadListDbase("cfg/item.json", null).Length);
            Assert.Equal(2, GConfigEx.ReadListDbase("cfg/monster/250.json", null).Length);
            // For the cn set this path comes back unchanged.
            Assert.Equal("cfg/item.json", GConfigEx.ConvertCfgFile("cn", "cfg/item.json"));
        }
        finally
        {
            GConfigEx.SetCfgConvertDict(null, null);
        }
    }

    [Fact]
    public void GConfigExRejectsDuplicateInnerKeysAndKeepsFirstSingleKey()
    {
        var rows = new[] { new Dbase("a", 1) { { "b", 1 } }, new Dbase("a", 1) { { "b", 1 }, { "c", 2 } } };
        // With two rows sharing a = 1 the one-key group keeps the first, which has no c, and rows
        // that also share b make the two-key group throw.
        Assert.False(GConfigEx.TheGroup<int>("t", "a", rows)[1].ContainsKey("c"));
        Assert.Throws<ArgumentException>(() => GConfigEx.TheGroup<int, int>("t", "a", "b", rows));
        // Keys are not converted, so asking for long keys over the int values throws
        // InvalidCastException.
        Assert.Throws<InvalidCastException>(() => GConfigEx.TheGroup<long>("t", "a", rows));
    }

    [Fact]
    public void GConfigReadsStringsWithoutBomAndBytesAsStored()
    {
        string dir = Path.Combine(Path.GetTempPath(), "gconfig-" + Guid.NewGuid());
        Directory.CreateDirectory(dir);
        try
        {
            File.WriteAllBytes(Path.Combine(dir, "t.json"), new byte[] { 0xEF, 0xBB, 0xBF, (byte)'{', (byte)'}' });
            GConfig.I.Root = dir;
            // The file starts with a UTF-8 byte order mark: ReadString drops it, while
            // ReadMixedEncBytes returns all five bytes.
            Assert.Equal("{}", GConfig.I.ReadString("t.json"));
            Assert.Empty(GConfig.I.ReadDbase("t.json"));
            Assert.Equal(5, GConfig.I.ReadMixedEncBytes("t.json").Length);
            Assert.Null(GConfig.I.ReadString("none"));
        }
        finally
        {
            GConfig.I.Root = null;
            Directory.Delete(dir, true);
        }
    }

    [Fact]
    public void MultiIntCfgHelperFindsTheFileOfAnId()
    {
        var helper = new MultiIntCfgHelper("cfg/monster");
        // Each file holds ids up to its number, so 0 to 100 fall in 100.json and 101 goes to
        // 250.json, while ids above 400 or below 0 have no file.
        Assert.Equal("cfg/monster/100.json", helper.GetFullPath(0));
        Assert.Equal("cfg/monster/100.json", helper.GetFullPath(100));
        Assert.Equal("cfg/monster/250.json", helper.GetFullPath(101));
        Assert.Equal("cfg/monster/400.json", helper.GetFullPath(400));
        Assert.Null(helper.GetFullPath(401));
        Assert.Null(helper.GetFullPath(-1));
        var wolf = GConfigEx.ReadDictDbase<int>(helper.GetFullPath(101), "id", null)[101];
        Assert.Equal("狼", wolf.QueryString("name"));
        Assert.Null(new MultiIntCfgHelper("cfg/none").GetFullPath(1));
    }

    [Fact]
    public void LocalizeTranslatesFromItsTable()
    {
        try
        {
            // With Language cleared, LoadLocalizeCfgs sets it to cn.
            Localize.Language = null;
            Localize.LoadLocalizeCfgs();
            Assert.Equal("cn", Localize.Language);
            // In cn the key comes back as it is, in en it is translated, and a key with no entry
            // comes back unchanged.
            Assert.Equal("请求超时", Localize.GetString("请求超时"));
            Localize.Language = "en";
            Assert.Equal("Request timed out", Localize.GetString("请求超时"));
            Assert.Equal("未知", Localize.GetString("未知"));
            // A null language asks for the current language's font, the same Font object comes
            // back for en, and an unknown language gives null.
            var font = Localize.GetLanguageFont(null);
            Assert.Equal("MY_en", font.name);
            Assert.Same(font, Localize.GetLanguageFont("en"));
            Assert.Equal("MY_tw", Localize.GetLanguageFont("tw").name);
            Assert.Null(Localize.GetLanguageFont("xx"));
        }
        finally
        {
            Localize.Language = null;
        }
    }
}
