/*
 * Lazily loads and caches every sprite under a Resources path, keyed by path and then by sprite
 * name.
 */
using UnityEngine;
using System.Collections.Generic;

public class SpriteLoader {
	
	private static SpriteLoader instance;
	private Dictionary<string, Dictionary<string, Sprite>> resourceList;
	
	private SpriteLoader() {
        resourceList = new Dictionary<string, Dictionary<string, Sprite>>();
    }
	
	/// <summary>
	/// このクラスのインスタンスを取得します.
	/// </summary>
	public static SpriteLoader Instance {
		get {
			if (instance == null) {
				instance = new SpriteLoader();
			}
			return instance;
		}
	}

    public Sprite GetSprite(string path, string spriteName)
    {
        if (!resourceList.ContainsKey(path)) {
            // The first request for a path loads it. Later requests for the same path only read
            // the cache, even if nothing was found there.
            Load(path);
        }
        var spriteList = resourceList[path];
        if (spriteList.ContainsKey(spriteName)) {
            return spriteList[spriteName];
        }
        return null;
    }
	
	private void Load(string path) {
        if(!resourceList.ContainsKey(path)) {
            // An empty entry is registered before loading, so a path with no sprites is still
            // treated as loaded.
            resourceList.Add(path, new Dictionary<string, Sprite>());
        }
		var spriteList = Resources.LoadAll<Sprite>(path);
        if(spriteList.Length > 0) {
            foreach(Sprite sp in spriteList) {
                // Two sprites with the same name under one path make Add throw ArgumentException.
                resourceList[path].Add(sp.name, sp);
            }
        }
	}
}
