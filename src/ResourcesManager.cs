/*
 * A lazily created singleton that loads three UI sprite atlases from Resources on first access and
 * hands them out by id. It picks the SD or HD folder by the low-res device check. Loading happens
 * synchronously in the constructor, so IsReady is already true when SharedInstance returns.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.U2D;

public class ResourcesManager {

	private static ResourcesManager sharedInstance = null;

	private Dictionary<SpriteAtlasId, SpriteAtlas> spriteAtlases;

	private readonly bool isLRD;
	private readonly bool isReady;


	[SerializeField]
	public enum SpriteAtlasId {
		GameplayUI = 0,
		HangarUI = 1,
		OverlayUI = 2
	}

	ResourcesManager () {
		isLRD = AEUtilities.SharedInstance.IsLowResDevice ();

		spriteAtlases = new Dictionary<SpriteAtlasId, SpriteAtlas> ();
		LoadSpriteAtlas (SpriteAtlasId.HangarUI, (isLRD ? "SD" : "HD") + "/HangarUI");
		LoadSpriteAtlas (SpriteAtlasId.GameplayUI, (isLRD ? "SD" : "HD") + "/GameplayUI");
		LoadSpriteAtlas (SpriteAtlasId.OverlayUI, (isLRD ? "SD" : "HD") + "/OverlayUI");

		isReady = true;
	}

	public static ResourcesManager SharedInstance {
		get {
			if (sharedInstance == null) {
				sharedInstance = new ResourcesManager();
			}
			return sharedInstance;
		}
	}

	private void LoadSpriteAtlas(SpriteAtlasId id, string dir) {
		Debug.Log("sprite atlas dir: " + dir);

		if (spriteAtlases.ContainsKey (id)) {
			return;
		}

		SpriteAtlas spriteAtlas = Resources.Load<SpriteAtlas> (dir);
		// A missing atlas is logged and left out of the dictionary, so GetSpriteAtlas later
		// returns null for that id.
		if (spriteAtlas) {
			spriteAtlases.Add (id, spriteAtlas);
		} else {
			Debug.LogError ("error loading atlas " + dir);
		}
	}

	public SpriteAtlas GetSpriteAtlas(SpriteAtlasId id) {
		if (spriteAtlases.ContainsKey (id)) {
			return spriteAtlases [id];
		}

		Debug.LogError ("sprite atlas does not exist");
		return null;
	}

	public bool IsReady {
		get {
			return isReady;
		}
	}
}
