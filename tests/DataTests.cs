/*
 * Checks the Mars.Core data helpers on their own: typed reads from a single Dbase, lookups across
 * stacked Dbase layers, the Utils2 numeric and conversion helpers, and the FTree and RegexFilter
 * sensitive-word filters. Each test builds its own objects, so no state is shared between tests.
 */
using System;
using System.Collections.Generic;
using Mars.Core;
using Xunit;

public class DataTests
{
    [Fact]
    public void DbaseExtensionReadsTypedValuesWithDefaults()
    {
        var db = new Dbase("n", 5);
        db.Set("l", 7L);
        db.Set("f", 2.5);
        db.Set("s", "x");
        // The key "3" is stored as text so that QueryString(3) below shows an int key being looked
        // up by its text.
        db.Set("3", "three");
        db.Set("arr", new object[] { 1, 2 });
        db.Set("sub", new Dictionary<string, object> { { "k", 1 } });
        Assert.Equal(5, db.QueryInt("n"));
        Assert.Equal(9, db.QueryInt("absent", 9));
        Assert.Equal(7L, db.QueryLong("l"));
        Assert.Equal(2.5f, db.QueryFloat("f"));
        // An int read through QueryFloat is converted, so 5 becomes 5f. QueryLong on the same int
        // throws, as the next test shows.
        Assert.Equal(5f, db.QueryFloat("n"));
        Assert.Equal("three", db.QueryString(3));
        Assert.Equal(new[] { 1, 2 }, db.QueryIntArray("arr"));
        Assert.Equal(new List<int> { 1, 2 }, db.QueryIntList("arr"));
        Assert.Null(db.QueryIntArray("absent"));
        Assert.Equal(1, db.QueryDbase("sub").QueryInt("k"));
        Assert.True(db.TryGetValueString("s", out var s) && s == "x");
        Assert.False(db.TryGetValueInt("absent", out var none));
        // QueryOrNewDbase stores the new Dbase under the key, so the instance returned here and
        // the one queried later are the same object.
        var made = db.QueryOrNewDbase("new");
        made.Set("a", 1);
        Assert.Same(made, db.QueryDbase("new"));
        // ToString keeps insertion order, quotes strings, prints arrays in brackets and prints
        // nested Dbases in braces.
        Assert.Equal("{n: 5, l: 7, f: 2.5, s: \"x\", 3: \"three\", arr: [1, 2], sub: {k: 1}, new: {a: 1}}",
            db.ToString());
    }

    [Fact]
    public void DbaseExtensionUnboxesStrictly()
    {
        var db = new Dbase("n", 5);
        Assert.Throws<InvalidCastException>(() => db.QueryLong("n"));
        Assert.Throws<InvalidCastException>(() => db.TryGetValueLong("n", out var l));
        // An array element boxed as long is not converted to int, so the cast throws.
        Assert.Throws<InvalidCastException>(() => new Dbase("a", new object[] { 1L }).QueryIntArray("a"));
    }

    [Fact]
    public void DbasesQueryFirstLayerHoldingTheKeyWins()
    {
        var top = new Dbase("a", 1);
        var bottom = new Dbase("a", 2);
        bottom.Set("b", "deep");
        Assert.Equal(1, DbasesQuery.QueryInt("a", null, top, bottom));
        // "b" exists only in bottom, so the lookup falls through top to find it.
        Assert.Equal("deep", DbasesQuery.QueryString("b", top, bottom));
        Assert.Equal(4, DbasesQuery.QueryInt("c", 4, top, bottom));
        Assert.True(DbasesQuery.TryGetValueInt("a", out var v, bottom, top) && v == 2);
        top.Set("b", 3);
        // Once top holds "b" as an int, top wins, and the type mismatch throws instead of falling
        // through to bottom's string.
        Assert.Throws<InvalidCastException>(() => DbasesQuery.QueryString("b", top, bottom));
    }

    [Fact]
    public void Utils2RecordArithmetic()
    {
        var total = new Dbase("gold", 10);
        total.AddIntDbase(new Dbase("gold", 5) { { "gem", 2 } });
        Assert.Equal(15, total.QueryInt("gold"));
        Assert.Equal(2, total.QueryInt("gem"));
        // 17 is the sum of the merged values: 15 gold plus 2 gem.
        Assert.Equal(17, Utils2.CalcDbaseValue(total));
        int add = 20;
        // 90 + 20 = 110 is capped at 100. The call returns 100 and cuts add to the 10 that was
        // actually applied.
        Assert.Equal(100, Utils2.LimitAdd(ref add, 90, 20, 100));
        Assert.Equal(10, add);
        add = -50;
        // 30 - 50 = -20 is floored at 0, so the call returns 0 and add becomes the -30 that was
        // actually applied.
        Assert.Equal(0, Utils2.LimitAdd(ref add, 30, -50, 100));
        Assert.Equal(-30, add);
        // The expected value is 1000000 * 5000 / 100.
        Assert.Equal(50000000, Utils2.GetIntValue(1000000, 5000));
        // Read in base 36, "1Z" is 1 * 36 + 35 = 71. The lowercase digit throws.
        Assert.Equal(71, Utils2.ConvertTo10("1Z"));
        Assert.Throws<Exception>(() => Utils2.ConvertTo10("z"));
        // An index past the end returns the last element.
        Assert.Equal(3, new[] { 1, 2, 3 }.SafeGetIndex(9));
        Assert.Equal(new[] { 3, 4 }, Utils2.ConvertTwoDimArray(new[,] { { 1, 2 }, { 3, 4 } })[1]);
        var byKey = Utils2.ConvertDbaseToIntDictionary(new Dbase("7", new Dbase()));
        Assert.True(Utils2.ConvertIntDictionaryToDbase(byKey).ContainsKey("7"));
        var sp = Utils2.GetSpeedUpValue(100, 200, 30, new[] {
            new Utils2.SpeedUpData("a", 175, 2), new Utils2.SpeedUpData("b", 300, 3), new Utils2.SpeedUpData("c", 120, 9) });
        Assert.Equal(160, sp.toTime);
        Assert.Equal(5, sp.speed);
        Assert.Null(Utils2.GetSpeedUpValue(100, 120, 30, new Utils2.SpeedUpData[0]));
    }

    [Fact]
    public void FTreeFindsWordsThroughNoiseAndCapitals()
    {
        var tree = new FTree();
        tree.InsertWord("a b");
        tree.InsertWord("cd");
        tree.InsertWord("ABC");
        tree.InsertNoSense(' ');
        tree.InsertNoSense('.');
        // Noise characters inside a match are masked along with it, so "a b" and "c.d" each become
        // three stars, while the space between the two words is kept.
        Assert.Equal("*** ***", tree.Filter("a b c.d"));
        // Matching ignores case, and the leading x is not part of any word.
        Assert.Equal("x***", tree.Filter("xaBc"));
        Assert.False(tree.Validate("C . d"));
        // "abc" matches "ABC" even though the case differs.
        Assert.False(tree.Validate("abc"));
        // Read without noise this is "ac", which is not a word, so the text passes.
        Assert.True(tree.Validate("a c"));
    }

    [Fact]
    public void RegexFilterMasksUpdatedWords()
    {
        var f = new RegexFilter();
        Assert.True(f.HasntSensitiveWord("bad"));
        f.UpdateRegexWords(new[] { "bad", "", "wor+d" });
        Assert.False(f.HasntSensitiveWord("so BAD"));
        // Each match becomes four stars whatever its length: "bad" has three letters and "worrd"
        // has five.
        Assert.Equal("a **** ****", f.FiltrateSensitiveWord("a bad worrd"));
        // Updating replaces the whole word list, so "bad" no longer matches.
        f.UpdateRegexWords(new[] { "good" });
        Assert.True(f.HasntSensitiveWord("bad"));
    }
}
