/*
 * Drags a sprite group from OnPress and OnDrag events. A press raises its sprites to
 * TouchBackground.TopLayer. Drags set a destination that Update moves toward at MaxSpeed units per
 * second, and release restores the layer and snaps x and y to a spot chosen by TouchBackground.
 * Non-stackable items register with TouchBackground from Start until they are destroyed.
 * Out-of-bounds signals are only flagged, and listeners get them on the next Update.
 */
using UnityEngine;

public class Draggable : MBehaviour {
	public float MaxSpeed = 1f;
	public float Rebounce = 3;
    public bool NonStackable;
	public bool CanDropOnNonStackable;
	public bool isDragged { get { return pickedUp; } }

    public SpriteRenderer[] sprites = new SpriteRenderer[0];

    public void InitLayer(int layer) {
        foreach (var r in sprites)
        {
            // The target sorting layer is named "s" followed by the number.
            r.sortingLayerName = "s"+layer;
        }
    }

    public Collider collider;
	
    Vector3 destination;
    bool dragged;
    bool pickedUp;
	
    int oriLayer;
    bool OoBoundTriggered;
    void Awake () {
        // Only stackable items record their starting layer, and only they restore it on release.
        if (!NonStackable && sprites.Length > 0) oriLayer = sprites[0].sortingLayerID;
    }
	void Start(){
        if(NonStackable) TouchBackground.AddNonStackable(this);
	}
    void Update()
    {
        if (dragged)
        {
            // Caps each frame's step: at MaxSpeed 1 and 60 frames per second it moves at most
            // about 0.017 units toward the destination.
            transform.position += Vector3.ClampMagnitude(destination-transform.position, MaxSpeed*Time.deltaTime);
        }
        if (OoBoundTriggered)
        {
            OoBoundTriggered = false;
            // Listeners run from Update, one frame after OutOfBoundTrigger sets the flag, and each
            // flag raises one call.
            if (trigger!=null) trigger();
        }
    }
    private GenericTrigger trigger;
    public void AddListener(GenericTrigger listener) {
        trigger += listener;
    }
    public void RemoveListener(GenericTrigger listener) {
        trigger -= listener;
    }
    void OnPress(bool pressed)
    {
        if (!pressed)
        {
            dragged = false;
	     pickedUp = false;
            if (!NonStackable)
                foreach (SpriteRenderer r in sprites)
                {
                    r.sortingLayerID = oriLayer;
                }
            // CanDropOnNonStackable chooses which TouchBackground search picks the landing point,
            // with Rebounce passed along; z is kept.
            Vector3 newPos = CanDropOnNonStackable?TouchBackground.ClosestMovableCanStack(this, transform.position, Rebounce):TouchBackground.ClosestMovableNonStack(this, transform.position, Rebounce);
			transform.position = new Vector3(newPos.x,newPos.y,transform.position.z);
        }
        else
        {
	    pickedUp = true;
            foreach (SpriteRenderer r in sprites)
            {
                r.sortingLayerID = TouchBackground.TopLayer;
            }
        }
    }

    void OnDrag(Vector2 delta)
    {
        // The pointer's world point is taken at the object's own depth, and moving stays on until
        // release.
        destination = TouchBackground.WorldPoint(transform.position.z);
        dragged = true;
    }
    public void OutOfBoundTrigger() {
        OoBoundTriggered = true;
    }
	void OnDestroy(){
        if (NonStackable) TouchBackground.RemoveNonStackable(this);
	}
}
