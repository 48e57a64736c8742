/*
 * Checks that Persistence stores ints, records, arrays and raw bytes per catalog and key, reads
 * each back by type, and drops entries on remove, null write and catalog deletion. Each key
 * becomes a .txt file under Datas/<catalog> in the parent of the streaming assets folder. The
 * catalog name is unique per run and deleted again in finally, so a failed assert leaves no files.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Mars.Core;
using Xunit;

[Collection("Engine")]
public class PersistenceTests
{
    [Fact]
    public void PersistenceKeepsTypedValuesPerCatalogAndKey()
    {
        string catalog = "t-" + Guid.NewGuid().ToString("N");
        try
        {
            var rec = new Dbase("lv", 3);
            rec.Set("items", new List<int> { 1, 2 });
            rec.Set("name", "x");
            Assert.True(Persistence.Set(catalog, "level", 42));
            Assert.True(Persistence.Set(catalog, "role", rec));
            Assert.True(Persistence.Set(catalog, "ids", new long[] { 5L }));
            Assert.True(Persistence.Set(catalog, "raw", new byte[] { 1, 2 }));
            string file = Path.Combine(Path.GetDirectoryName(UnityEngine.Application.streamingAssetsPath), "Datas", catalog, "role.txt");
            Assert.True(File.Exists(file));

            var back = Persistence.Get<Dbase>(catalog, "role");
            Assert.Equal(3, back.QueryInt("lv"));
            Assert.Equal(new List<int> { 1, 2 }, back.Query<List<int>>("items"));
            Assert.Equal(new long[] { 5L }, Persistence.Get<long[]>(catalog, "ids"));
            Assert.Equal(new byte[] { 1, 2 }, Persistence.Get(catalog, "raw"));
            Assert.Equal(42, Persistence.Get<int>(catalog, "level"));
            // Reading a key as the wrong type gives the default, 0.
            Assert.Equal(0, Persistence.Get<int>(catalog, "role"));
            Persistence.Remove(catalog, "level");
            Assert.Equal(new[] { "ids", "raw", "role" }, new SortedSet<string>(Persistence.GetAll(catalog).Keys));

            // Setting null removes the key, as Remove does.
            Persistence.Set<string>(catalog, "raw", null);
            Persistence.Remove(catalog, "ids");
            Assert.Equal(new[] { "role" }, Persistence.GetAll<Dbase>(catalog).Keys);
            Assert.True(Persistence.OwnerPermission());
            Persistence.DeleteCatalog(catalog);
            // After deletion the catalog reads as null, not as empty.
            Assert.Null(Persistence.GetAll(catalog));
            Assert.Null(Persistence.Get(catalog, "role"));
        }
        finally
        {
            Persistence.DeleteCatalog(catalog);
            Persistence.DeleteCatalog("test");
        }
    }
}
