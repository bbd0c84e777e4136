using UnityEngine;
using System.Collections.Generic;

public class MjDiscard : MBehaviour {

    public static MjDiscard instance;
    public SpriteRenderer border;
    
    List<MjTile> discardPile = new List<MjTile>();
    List<SpriteSet> pileSprites = new List<SpriteSet>();

	// Use this for initialization
	void Awake () {
        instance = this;
    }

    static public MjTile LastTile {
        get {
            if (instance.discardPile.Count == 0) {
                return (MjTile)0;
            }
            return instance.discardPile[instance.discardPile.Count - 1];
        }
    }
    
    public void Discard(MjTile tile) {
        discardPile.Add(tile);
        pileSprites.Add(DiscardTile.SetFace(tile.sprite, transform, pilePosition(discardPile.Count - 1)));
        MjGameControl.TileLeft[tile.face]--;
        DarkTonic.MasterAudio.MasterAudio.PlaySoundAndForget("tile");

    }

    public void DiscardInvis(MjTile tile) {
        discardPile.Add(tile);
        pileSprites.Add(DiscardTile.SetFace(tile.sprite, transform, pilePosition(discardPile.Count - 1)));
        pileSprites[pileSprites.Count - 1].gameObject.SetActive(false);
    }

    public void RemoveLast() {
        pileSprites[pileSprites.Count - 1].Release();
        pileSprites.RemoveAt(pileSprites.Count - 1);
        discardPile.RemoveAt(discardPile.Count - 1);
    }

    Vector3 pilePosition( int idx) {
        int row = idx / 15;
        int col = idx % 15;
        return new Vector3((col - 7) * 1f, 1.98f - row * 1.17f, 0f);
    }

    SpriteSet DiscardTile {
        get {
            var s = ObjectPool.instance.GetObj<SpriteSet>("faceup");
            s.transform.localScale = Vector3.one * 0.7f;
            s.sprite[0].sortingOrder = (discardPile.Count - 1) / 15 + 3;
            s.sprite[1].sortingOrder = s.sprite[0].sortingOrder - 1;
            return s;
        }
    }

    public void Restart() {
        for( int i=0; i < pileSprites.Count; i++){
            pileSprites[i].Release();
        }
        discardPile.Clear();
        pileSprites.Clear();
    }
}
