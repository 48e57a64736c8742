/*
 * Keeps one loaded USpriteAtlas per asset bundle, counts its references, and hands out sprites
 * from it. PreloadSprites and UnloadSprites take a folder path. TakeSprite and ReleaseSprite take
 * a folder path plus a sprite name. Loading calls register the bundle on first use and add one
 * reference. Releasing calls remove one reference and dispose the bundle handle when the count
 * reaches zero. Dispose drops every bundle regardless of its count.
 */
using System;
using UnityEngine;
using System.IO;
using System.Collections.Generic;
using Mars.Core;
using Mars.RuntimeEx;

public class SpriteMgr{

    /// <summary>
    /// The loaded atlas, how many callers currently hold it, and the bundle handle to dispose when
    /// that count reaches zero.
    /// </summary>
    class SpriteAtlasInfo
    {
        public USpriteAtlas atlas;
        public int reference;
        public ResourceReference rr;
    }
    public static SpriteMgr I = new SpriteMgr();
    Dictionary<string, SpriteAtlasInfo> allInfos = new Dictionary<string, SpriteAtlasInfo>();
	public SpriteMgr()
	{
	}

    public void Dispose()
    {
        // Disposes every bundle handle whatever its count and starts over with an empty table.
        foreach (var item in allInfos)
        {
            var info = item.Value;
            info.rr.Dispose();
        }
        allInfos = new Dictionary<string, SpriteAtlasInfo>();
    }

    /// <summary>
    /// The trimmed directory part names the bundle and atlas: a directory of "ui/icons" gives
    /// abName "ui_icons" and assetName "icons". The file name is the sprite. An empty directory
    /// throws.
    /// </summary>
    void ParsePath(string path, out string abName,out string spriteName,out string assetName)
    {
        var dirName = GPath.GetDirectoryName(path);
        dirName = dirName.Trim();
        if(string.IsNullOrEmpty(dirName)){
            throw new Exception("Invalid sprite path:"+path);
        }
        assetName = Path.GetFileName(dirName);
        abName = dirName.Replace('/','_');
        spriteName = Path.GetFileName(path);
    }
    /// <summary>
    /// Here the whole trimmed path is the folder, so "ui/icons" requests bundle "ui_icons" and
    /// asset "icons". No reference is counted.
    /// </summary>
    public PreloadRequest PreloadSpritesAsync(string path)
    {
        path = path.Trim();
        var assetName = Path.GetFileName(path);
        var abName = path.Replace('/', '_');
        return ResourceEx.PreloadLoadAsset(abName, assetName);
    }
    public void PreloadSprites(string path)
    {
        path = path.Trim();
        var assetName = Path.GetFileName(path);
        var abName = path.Replace('/', '_');

        SpriteAtlasInfo info;
        // On first use, loads the prefab and requires a USpriteAtlas on it. If either is missing,
        // the handle is disposed and nothing is registered.
        if(!allInfos.TryGetValue(abName,out info)){
            var rr = ResourceReference.Create(abName);
            var go = rr.Load<GameObject>(assetName);
            if(go == null){
                LogMgr.I.Error("Can't find {0} from ab:{1}",assetName,abName);
                rr.Dispose();
                return;
            }
            var spriteAtlas = go.GetComponent<USpriteAtlas>();
            if(spriteAtlas == null){
                LogMgr.I.Error("It is not bind USpriteAtlas");
                rr.Dispose();
                return;
            }
            spriteAtlas.UpdateSprite();
            info = new SpriteAtlasInfo();
            info.atlas = spriteAtlas;
            info.reference = 0;
            info.rr = rr;
            allInfos.Add(abName,info);
        }
        // Counted even when the bundle is already loaded, so each PreloadSprites needs a matching
        // UnloadSprites.
        info.reference ++;
    }
    public void UnloadSprites(string path)
    {
        path = path.Trim();
        var assetName = Path.GetFileName(path);
        var abName = path.Replace('/', '_');
        SpriteAtlasInfo info;
        if(!allInfos.TryGetValue(abName,out info)){
            return;
        }
        // Unknown paths are ignored; the bundle stays loaded until the count returns to zero.
        info.reference --;
        if(info.reference == 0){
            info.rr.Dispose();
            allInfos.Remove(abName);
        }

    }

    public Sprite TakeSprite(string path)
    {
        string abName;
        string assetName;
        string spriteName;
        ParsePath(path, out abName, out spriteName, out assetName);
        SpriteAtlasInfo info;
        if(!allInfos.TryGetValue(abName,out info)){
            var rr = ResourceReference.Create(abName);
            var go = rr.Load<GameObject>(assetName);
            if(go == null){
                LogMgr.I.Error("Can't find {0} from ab:{1}",assetName,abName);
                rr.Dispose();
                return null;
            }
            var spriteAtlas = go.GetComponent<USpriteAtlas>();
            if(spriteAtlas == null){
                LogMgr.I.Error("It is not bind USpriteAtlas");
                rr.Dispose();
                return null;
            }
            spriteAtlas.UpdateSprite();
            info = new SpriteAtlasInfo();
            info.atlas = spriteAtlas;
            info.reference = 0;
            info.rr = rr;
            allInfos.Add(abName,info);
        }
        // Every successful load adds a reference, even when GetSprite finds no sprite of that
        // name, so each TakeSprite needs a ReleaseSprite with the same path.
        info.reference ++;
        return info.atlas.GetSprite(spriteName);
    }

    public void ReleaseSprites(Dictionary<string,Sprite> sprites)
    {
        // Only the keys are used; each must be a path previously passed to TakeSprite.
        foreach (var item in sprites)
        {
            I.ReleaseSprite(item.Key);
        }
    }

    public void ReleaseSprite(string path)
    {
        string abName;
        string assetName;
        string spriteName;
        ParsePath(path, out abName, out spriteName, out assetName);
        SpriteAtlasInfo info;
        if(!allInfos.TryGetValue(abName,out info)){
            return;
        }
        info.reference --;
        if(info.reference == 0){
            info.rr.Dispose();
            allInfos.Remove(abName);
        }
    }

}
