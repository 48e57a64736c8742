/*
 * Checks GameObjectPool and SpriteMgr against the engine stubs. The pool tests fill the pool's
 * private prefab list before it wakes, then follow objects through take, recycle, reuse and
 * removal by type. The SpriteMgr tests take sprites by folder path from atlases under ui/. They
 * use object identity to tell whether an atlas stayed loaded or had to be loaded again.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// xUnit runs the tests of one collection one at a time, which matters here because EngineLoop and
/// the SpriteMgr singleton are shared.
/// </summary>
[Collection("Engine")]
public class AssetTests
{
    [Fact]
    public void GameObjectPoolTakesRecyclesAndForgetsByType()
    {
        EngineLoop.Reset();
        var prefab = new GameObject("Cell");
        var host = new GameObject("Pool");
        // Inactive, so AddComponent defers the pool's Awake until the host is activated below,
        // after the list is in place.
        host.SetActive(false);
        var pool = host.AddComponent<GameObjectPool>();
        // The inspector list, registered at Awake.
        var entry = new GameObjectPool.PoolObjectPrefab { type = 3, initCount = 1, prefab = prefab };
        typeof(GameObjectPool).GetField("prefabList", BindingFlags.NonPublic | BindingFlags.Instance)
            .SetValue(pool, new List<GameObjectPool.PoolObjectPrefab> { entry });
        host.SetActive(true);

        // The one instance built for initCount 1 is handed out still under the host, while the
        // second take gets a fresh object with no parent.
        GameObject first = pool.Take(3);
        Assert.True(first.activeSelf);
        Assert.Same(host.transform, first.transform.parent);
        Assert.Equal(3, first.GetComponent<PoolObject>().type);
        Assert.Equal("Cell", first.GetComponent<PoolObject>().label);
        GameObject made = pool.Take(3);
        Assert.NotSame(first, made);
        Assert.Null(made.transform.parent);

        made.transform.SetParent(prefab.transform, false);
        pool.Recycle(made);
        Assert.False(made.activeSelf);
        Assert.Same(host.transform, made.transform.parent);
        Assert.Same(made, pool.Take(3));

        pool.AddPrefab(5, 0, prefab);
        Assert.Equal(5, pool.Take(5).GetComponent<PoolObject>().type);
        // Remove forgets type 3 only, and Clear then forgets type 5 too.
        pool.Remove(3);
        Assert.Null(pool.Take(3));
        Assert.NotNull(pool.Take(5));
        pool.Clear();
        Assert.Null(pool.Take(5));
    }

    [Fact]
    public void GameObjectPoolRefusesObjectsItDidNotMake()
    {
        EngineLoop.Reset();
        var pool = new GameObject("Pool").AddComponent<GameObjectPool>();
        var stray = new GameObject("Stray");
        pool.Recycle(stray);
        Assert.True(stray.activeSelf);
        Assert.Null(stray.transform.parent);
    }

    [Fact]
    public void SpriteMgrCountsAtlasReferencesAndUnloadsAtZero()
    {
        EngineLoop.Reset();
        // Dispose first so atlases left by earlier tests don't change the counts.
        SpriteMgr.I.Dispose();
        Sprite sword = SpriteMgr.I.TakeSprite("ui/icons/sword");
        Assert.Equal("sword", sword.name);
        Sprite shield = SpriteMgr.I.TakeSprite("ui/icons/shield");
        Assert.Equal("shield", shield.name);
        Assert.Null(SpriteMgr.I.TakeSprite("ui/icons/absent"));

        // Three takes: the atlas stays until the third release.
        SpriteMgr.I.ReleaseSprite("ui/icons/absent");
        // After two of the three releases the atlas is still loaded, and this take adds a
        // reference that the two sword releases below clear, so the next take loads a new sword.
        SpriteMgr.I.ReleaseSprites(new Dictionary<string, Sprite> { { "ui/icons/shield", shield } });
        Assert.Same(sword, SpriteMgr.I.TakeSprite("ui/icons/sword"));
        SpriteMgr.I.ReleaseSprite("ui/icons/sword");
        SpriteMgr.I.ReleaseSprite("ui/icons/sword");
        Sprite reloaded = SpriteMgr.I.TakeSprite("ui/icons/sword");
        Assert.NotSame(sword, reloaded);

        // A preload holds the atlas for later takes until it is unloaded.
        SpriteMgr.I.PreloadSprites("ui/icons");
        SpriteMgr.I.ReleaseSprite("ui/icons/sword");
        Assert.Same(reloaded, SpriteMgr.I.TakeSprite("ui/icons/sword"));
        SpriteMgr.I.ReleaseSprite("ui/icons/sword");
        SpriteMgr.I.UnloadSprites("ui/icons");
        SpriteMgr.I.UnloadSprites("ui/icons");
        Sprite again = SpriteMgr.I.TakeSprite("ui/icons/sword");
        Assert.NotSame(reloaded, again);

        SpriteMgr.I.Dispose();
        Assert.NotSame(again, SpriteMgr.I.TakeSprite("ui/icons/sword"));
        SpriteMgr.I.Dispose();

        // The async preload has already finished when it returns, with the atlas GameObject as its
        // asset.
        PreloadRequest request = SpriteMgr.I.PreloadSpritesAsync("ui/icons");
        Assert.True(request.isDone);
        Assert.NotNull(((GameObject)request.asset).GetComponent<USpriteAtlas>());
    }

    [Fact]
    public void SpriteMgrRejectsBadPathsAndMissingAtlases()
    {
        EngineLoop.Reset();
        SpriteMgr.I.Dispose();
        // A path with no folder part throws, and Assert.Throws wants exactly Exception, not a
        // subclass.
        Assert.Throws<Exception>(() => SpriteMgr.I.TakeSprite("sword"));
        Assert.Null(SpriteMgr.I.TakeSprite("ui/nothing/sword"));
        SpriteMgr.I.PreloadSprites("ui/nothing");
        SpriteMgr.I.UnloadSprites("ui/nothing");
        SpriteMgr.I.ReleaseSprite("ui/nothing/sword");
    }
}
