/*
 * Swaps the table wallpaper and the tile back art by item key, then saves the choice. Awake fills
 * two lookups, one from wallpaper key to sprite and one from tile key to art index, and publishes
 * the static instance. SetWallpaper and SetTile ignore null or unknown keys. SetTile walks each
 * named pool list and gives every tile's second renderer the matching up, down, side, upH or downH
 * sprite.
 */
using UnityEngine;
using System.Collections.Generic;

public class MjTextureController : MonoBehaviour {
	public static MjTextureController instance;
	public Sprite[] wallpapers = new Sprite[5];
	public Sprite[] up = new Sprite[5];
	public Sprite[] down = new Sprite[5];
	public Sprite[] side = new Sprite[5];
	public Sprite[] upH = new Sprite[5];
	public Sprite[] downH = new Sprite[5];
	public SpriteRenderer wallrenderer;
	private Dictionary<string, Sprite> wallpaperDict = new Dictionary<string, Sprite>();
	private Dictionary<string, int> tileDict = new Dictionary<string, int>();

	/// <summary>
	/// Dictionary.Add throws on a repeated key, so these tables are filled once; tile indices 0 to
	/// 4 select from the five-entry art arrays.
	/// </summary>
	void Awake () {
		wallpaperDict.Add("PICITD01", wallpapers[0]);
		wallpaperDict.Add("PICITD02", wallpapers[1]);
		wallpaperDict.Add("PICITD03", wallpapers[2]);
		wallpaperDict.Add("PICITD04", wallpapers[3]);
		wallpaperDict.Add("PICITD05", wallpapers[4]);

		tileDict.Add("PICITP01", 0);
		tileDict.Add("PICITP02", 1);
		tileDict.Add("PICITP03", 2);
		tileDict.Add("PICITP04", 3);
		tileDict.Add("PICITP05", 4);

		instance = this;
	}

	public void SetWallpaper(string key){
		if(key != null && wallpaperDict.ContainsKey(key)){
			// The first wallpaper key takes wallpapers[5] when the localized evnt entry reads
			// xmas, and wallpapers[0] otherwise.
			if(key == "PICITD01"){
				if(TextLocalization.Language.text("evnt") == "xmas")
					wallrenderer.sprite = wallpapers[5];
				else
					wallrenderer.sprite = wallpapers[0];
			}else{
				wallrenderer.sprite = wallpaperDict[key];
			}
			// The draw mode is set to Simple and then Sliced, leaving the renderer sliced.
			wallrenderer.drawMode = SpriteDrawMode.Simple;
			wallrenderer.drawMode = SpriteDrawMode.Sliced;
			MjSave.instance.wallpaper = key;
		}
	}

	public void SetTile(string key){
		if(key != null && tileDict.ContainsKey(key)){
			int idx = tileDict[key];
			// Each pool entry is cast to SpriteSet; sprite[1] is the renderer that SetFace leaves
			// alone, while sprite[0] holds the tile face.
			object[] list = ObjectPool.instance.GetList("faceup");
			 for(int i = 0; i < list.Length; i++){
				((SpriteSet)list[i]).sprite[1].sprite = up[idx];
			}
			list = ObjectPool.instance.GetList("faceupU");
			for(int i = 0; i < list.Length; i++){
				((SpriteSet)list[i]).sprite[1].sprite = up[idx];
			}
			list = ObjectPool.instance.GetList("stand");
			for(int i = 0; i < list.Length; i++){
				((SpriteSet)list[i]).sprite[1].sprite = up[idx];
			}
			list = ObjectPool.instance.GetList("facedown");
			for(int i = 0; i < list.Length; i++){
				((SpriteSet)list[i]).sprite[1].sprite = down[idx];
			}
			list = ObjectPool.instance.GetList("facedownU");
			for(int i = 0; i < list.Length; i++){
				((SpriteSet)list[i]).sprite[1].sprite = down[idx];
			}
			list = ObjectPool.instance.GetList("standU");
			for(int i = 0; i < list.Length; i++){
				((SpriteSet)list[i]).sprite[1].sprite = down[idx];
			}
			list = ObjectPool.instance.GetList("standL");
			for(int i = 0; i < list.Length; i++){
				((SpriteSet)list[i]).sprite[1].sprite = side[idx];
			}
			list = ObjectPool.instance.GetList("standR");
			for(int i = 0; i < list.Length; i++){
				((SpriteSet)list[i]).sprite[1].sprite = side[idx];
			}
			list = ObjectPool.instance.GetList("faceupL");
			for(int i = 0; i < list.Length; i++){
				((SpriteSet)list[i]).sprite[1].sprite = upH[idx];
			}
			list = ObjectPool.instance.GetList("faceupR");
			for(int i = 0; i < list.Length; i++){
				((SpriteSet)list[i]).sprite[1].sprite = upH[idx];
			}
			list = ObjectPool.instance.GetList("facedownLR");
			for(int i = 0; i < list.Length; i++){
				((SpriteSet)list[i]).sprite[1].sprite = downH[idx];
			}
			MjSave.instance.tileback = key;
		}
	}
}
