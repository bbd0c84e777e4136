/*
 * Drives a world camera from touches that no UI widget caught. A press first ray-casts into the
 * world, and on a hit it forwards OnPress and OnDrag to that collider. Otherwise drags add to a
 * momentum, which Update spends on moving the camera root and which bounces off four DoorStopper
 * flags. Two-finger drags rotate the camera when RotateEnabled is set, and long swipes call
 * GestureVertical or GestureHorizontal. Every static member works through the instance set in
 * Awake. The class also keeps the nonStackable list ordered by height, sets their layers, and
 * pulls positions back into the MovableArea colliders.
 */
using System;
using UnityEngine;

public class TouchBackground : MonoBehaviour
{
	public bool DragEnabled = true;

	public bool RotateEnabled;

	public DirectionEnum directionEnable;

	public float CamSpeed = 1f;

	public float MaxSpeed = 1f;

	public float CamRotateSpeed = 120f;

	public static float CamRotateRadius = 15f;

	/// <summary>
	/// Camera motion still to be applied, in world units along CamTrans.right for x and
	/// CamTrans.forward for y. Drags subtract from it, and Update spends at most MaxSpeed per
	/// second of it.
	/// </summary>
	private Vector2 momentum = Vector2.zero;

	public Camera worldCam;

	public DoorStopper left;

	public DoorStopper right;

	public DoorStopper top;

	public DoorStopper bottom;

	public Collider[] MovableArea = new Collider[0];

	private Transform CamTrans;

	private static TouchBackground instance;

	/// <summary>
	/// Horizontal stopper state. 0 is free, and 1 or -1 means the motion just reversed off the
	/// right or left stopper. 2 or -2 means that stopper has cleared, and drags back toward it are
	/// ignored until one goes the other way. bounceY does the same for top and bottom.
	/// </summary>
	private int bounce;

	private int bounceY;

	private float dragTime;

	public int layerMask = 1;

	public int longPressMask = 256;

	private Collider touchedObject;

	private bool touched;

	public int topLayer;

	public int draggableMinLayer;

	public int draggableMaxLayer;

	/// <summary>
	/// Draggables kept apart from each other. Update keeps them roughly sorted by descending y, and
	/// each one's index sets its layer.
	/// </summary>
	public System.Collections.Generic.List<Draggable> nonStackable = new System.Collections.Generic.List<Draggable>();

	private int swapIdx;

	public GenericCallback<bool> GestureVertical;

	public bool GestureAlwaysOn;

	public bool UpIsRight;

	private Vector2 tapPos;

	public GenericCallback<bool> GestureHorizontal;

	private float cooldownTimer;

	public static bool DragEnable
	{
		set
		{
			TouchBackground.instance.DragEnabled = value;
			TouchBackground.instance.momentum = Vector2.zero;
		}
	}

	public static bool RotateEnable
	{
		set
		{
			TouchBackground.instance.RotateEnabled = value;
			TouchBackground.instance.momentum = Vector2.zero;
		}
	}

	/// <summary>
	/// Top edge of the union of the MovableArea bounds. MovableArea[0] seeds the search, so an
	/// empty array throws.
	/// </summary>
	public static float MaxY
	{
		get
		{
			float max = TouchBackground.instance.MovableArea[0].bounds.max.y;
			for (int i = 1; i < TouchBackground.instance.MovableArea.Length; i++)
			{
				if (TouchBackground.instance.MovableArea[i].bounds.max.y > max)
				{
					max = TouchBackground.instance.MovableArea[i].bounds.max.y;
				}
			}
			return max;
		}
	}

	public static float MinY
	{
		get
		{
			float min = TouchBackground.instance.MovableArea[0].bounds.min.y;
			for (int i = 1; i < TouchBackground.instance.MovableArea.Length; i++)
			{
				if (TouchBackground.instance.MovableArea[i].bounds.min.y < min)
				{
					min = TouchBackground.instance.MovableArea[i].bounds.min.y;
				}
			}
			return min;
		}
	}

	/// <summary>
	/// Returns the union bounds packed as (xmax, xmin, ymax, ymin), not as the x, y, z and w of one
	/// point.
	/// </summary>
	public static Vector4 MovableBound
	{
		get
		{
			float xmax = TouchBackground.instance.MovableArea[0].bounds.max.x;
			float xmin = TouchBackground.instance.MovableArea[0].bounds.min.x;
			float ymax = TouchBackground.instance.MovableArea[0].bounds.max.y;
			float ymin = TouchBackground.instance.MovableArea[0].bounds.min.y;
			for (int i = 1; i < TouchBackground.instance.MovableArea.Length; i++)
			{
				if (TouchBackground.instance.MovableArea[i].bounds.max.x > xmax)
				{
					xmax = TouchBackground.instance.MovableArea[i].bounds.max.x;
				}
				if (TouchBackground.instance.MovableArea[i].bounds.min.x < xmin)
				{
					xmin = TouchBackground.instance.MovableArea[i].bounds.min.x;
				}
				if (TouchBackground.instance.MovableArea[i].bounds.max.y > ymax)
				{
					ymax = TouchBackground.instance.MovableArea[i].bounds.max.y;
				}
				if (TouchBackground.instance.MovableArea[i].bounds.min.y < ymin)
				{
					ymin = TouchBackground.instance.MovableArea[i].bounds.min.y;
				}
			}
			return new Vector4(xmax, xmin, ymax, ymin);
		}
	}

	/// <summary>
	/// Converts a drag in screen axes into a world offset on the camera root: x goes along its
	/// right and y along its forward.
	/// </summary>
	public static Vector3 CameraDelta(Vector2 delta)
	{
		return TouchBackground.instance.CamTrans.forward * delta.y + TouchBackground.instance.CamTrans.right * delta.x;
	}

	private void Awake()
	{
		TouchBackground.instance = this;
	}

	private void Start()
	{
		// Makes UI touches that hit no widget arrive here as OnPress and OnDrag. CamTrans is the
		// root of the camera's hierarchy, so panning moves all of it.
		UICamera.fallThrough = base.gameObject;
		this.CamTrans = this.worldCam.transform.root;
	}

	public static void GetFallThrough()
	{
		UICamera.fallThrough = TouchBackground.instance.gameObject;
	}

	public static void AddNonStackable(Draggable d)
	{
		// A new item gets the layer after the current count, capped at draggableMaxLayer. Update
		// reassigns these layers every frame from the list order.
		d.InitLayer(Mathf.Min(TouchBackground.instance.draggableMinLayer + TouchBackground.instance.nonStackable.Count, TouchBackground.instance.draggableMaxLayer));
		TouchBackground.instance.nonStackable.Add(d);
	}

	public static void RemoveNonStackable(Draggable d)
	{
		TouchBackground.instance.nonStackable.Remove(d);
	}

	public static int TopLayer
	{
		get
		{
			return TouchBackground.instance.topLayer;
		}
	}

	/// <summary>
	/// Returns obj unchanged when any MovableArea contains it. Otherwise it fires OutOfBoundTrigger
	/// unless ignoreTrigger is set, and moves obj onto the nearest area's bounds and inwards
	/// further. Example: obj x is 12, the nearest edge x is 10 and inwards is 1, so the offset is
	/// -2 and the result is 12 - (2 + 1) = 9.
	/// </summary>
	public static Vector3 ClosestMovableCanStack(Draggable nonStack, Vector3 obj, float inwards, bool ignoreTrigger = false)
	{
		foreach (Collider collider in TouchBackground.instance.MovableArea)
		{
			if (collider.bounds.Contains(obj))
			{
				return obj;
			}
		}
		if (!ignoreTrigger)
		{
			nonStack.OutOfBoundTrigger();
		}
		Collider closestArea = TouchBackground.instance.MovableArea[0];
		Vector3 candidate = closestArea.ClosestPointOnBounds(obj);
		float closestDist = (candidate - obj).sqrMagnitude;
		for (int j = 1; j < TouchBackground.instance.MovableArea.Length; j++)
		{
			Vector3 newCandidate = TouchBackground.instance.MovableArea[j].ClosestPointOnBounds(obj);
			float newDist;
			if ((newDist = (newCandidate - obj).sqrMagnitude) < closestDist)
			{
				closestDist = newDist;
				candidate = newCandidate;
				closestArea = TouchBackground.instance.MovableArea[j];
			}
		}
		Vector3 distDif = candidate - obj;
		distDif = obj + distDif.normalized * (distDif.magnitude + inwards);
		return distDif;
	}

	/// <summary>
	/// Clamps like ClosestMovableCanStack, then checks a box the size of nonStack's collider placed
	/// at the result. If it overlaps any other nonStackable collider, it retries from a random
	/// offset, up to ttl times. At ttl 0 the result is returned even if it overlaps.
	/// </summary>
	public static Vector3 ClosestMovableNonStack(Draggable nonStack, Vector3 obj, float inwards, int ttl = 8, bool ignoreTrigger = false)
	{
		bool contained = false;
		foreach (Collider collider in TouchBackground.instance.MovableArea)
		{
			if (collider.bounds.Contains(obj))
			{
				contained = true;
				break;
			}
		}
		Vector3 result = obj;
		if (!contained)
		{
			if (!ignoreTrigger)
			{
				nonStack.OutOfBoundTrigger();
			}
			Collider closestArea = TouchBackground.instance.MovableArea[0];
			Vector3 candidate = closestArea.ClosestPointOnBounds(obj);
			float closestDist = (candidate - obj).sqrMagnitude;
			for (int j = 1; j < TouchBackground.instance.MovableArea.Length; j++)
			{
				Vector3 newCandidate = TouchBackground.instance.MovableArea[j].ClosestPointOnBounds(obj);
				float newDist;
				if ((newDist = (newCandidate - obj).sqrMagnitude) < closestDist)
				{
					closestDist = newDist;
					candidate = newCandidate;
					closestArea = TouchBackground.instance.MovableArea[j];
				}
			}
			result = candidate - obj;
			result = obj + result.normalized * (result.magnitude + inwards);
		}
		if (ttl == 0)
		{
			return result;
		}
		Bounds bound = new Bounds(result, nonStack.collider.bounds.size);
		foreach (Draggable draggable in TouchBackground.instance.nonStackable)
		{
			if (nonStack != draggable && draggable.collider.bounds.Intersects(bound))
			{
				// The retry point lies in a random direction from the clamped result, at 1.1 times
				// the x size of the collider that was hit.
				Vector2 dir = UnityEngine.Random.insideUnitCircle.normalized * draggable.collider.bounds.size.x * 1.1f;
				// The recursive call passes ignoreTrigger on, so a retry that lands outside fires
				// OutOfBoundTrigger only when the caller allows it.
				return TouchBackground.ClosestMovableNonStack(nonStack, new Vector3(result.x + dir.x, result.y + dir.y, result.z), inwards, ttl - 1, ignoreTrigger);
			}
		}
		return result;
	}

	/// <summary>
	/// Runs the same search as ClosestMovableNonStack but never calls OutOfBoundTrigger, and it
	/// reports failure. When ttl runs out it returns canWalk false with the last point tried,
	/// unclamped.
	/// </summary>
	public static Walkable CloseWalkable(Draggable nonStack, Vector3 obj, float inwards, int ttl = 8)
	{
		if (ttl == 0)
		{
			return new Walkable(false, obj);
		}
		bool contained = false;
		foreach (Collider collider in TouchBackground.instance.MovableArea)
		{
			if (collider.bounds.Contains(obj))
			{
				contained = true;
				break;
			}
		}
		Vector3 result = obj;
		if (!contained)
		{
			Collider closestArea = TouchBackground.instance.MovableArea[0];
			Vector3 candidate = closestArea.ClosestPointOnBounds(obj);
			float closestDist = (candidate - obj).sqrMagnitude;
			for (int j = 1; j < TouchBackground.instance.MovableArea.Length; j++)
			{
				Vector3 newCandidate = TouchBackground.instance.MovableArea[j].ClosestPointOnBounds(obj);
				float newDist;
				if ((newDist = (newCandidate - obj).sqrMagnitude) < closestDist)
				{
					closestDist = newDist;
					candidate = newCandidate;
					closestArea = TouchBackground.instance.MovableArea[j];
				}
			}
			result = candidate - obj;
			result = obj + result.normalized * (result.magnitude + inwards);
		}
		Bounds bound = new Bounds(result, nonStack.collider.bounds.size);
		foreach (Draggable draggable in TouchBackground.instance.nonStackable)
		{
			if (nonStack != draggable && draggable.collider.bounds.Intersects(bound))
			{
				Vector2 dir = UnityEngine.Random.insideUnitCircle.normalized * draggable.collider.bounds.size.x * 1.1f;
				return TouchBackground.CloseWalkable(nonStack, new Vector3(result.x + dir.x, result.y + dir.y, result.z), inwards, ttl - 1);
			}
		}
		return new Walkable(true, result);
	}

	private void Update()
	{
		// One adjacent pair is checked per frame and swapped when the first is lower. This is a
		// bubble sort spread across Update calls, so the list drifts toward descending y over
		// several frames. Dragged items are never swapped.
		if (this.nonStackable.Count > 1)
		{
			if (this.swapIdx + 1 >= this.nonStackable.Count)
			{
				this.swapIdx = 0;
			}
			if (!this.nonStackable[this.swapIdx].isDragged && !this.nonStackable[this.swapIdx + 1].isDragged && this.nonStackable[this.swapIdx].transform.position.y < this.nonStackable[this.swapIdx + 1].transform.position.y)
			{
				Draggable d = this.nonStackable[this.swapIdx];
				this.nonStackable[this.swapIdx] = this.nonStackable[this.swapIdx + 1];
				this.nonStackable[this.swapIdx + 1] = d;
			}
			this.swapIdx++;
		}
		// Layer follows the list index, so lower items get higher layers. With min 10, max 12 and
		// four items, the layers are 10, 11, 12 and 12. Dragged items keep their layer.
		for (int i = 0; i < this.nonStackable.Count; i++)
		{
			if (!this.nonStackable[i].isDragged)
			{
				this.nonStackable[i].InitLayer(Mathf.Min(this.draggableMaxLayer, this.draggableMinLayer + i));
			}
		}
		// Disabling drag freezes the camera motion. The setters also clear momentum so it does not
		// resume later.
		if (!this.DragEnabled)
		{
			return;
		}
		Vector2 nextMomentum = this.momentum;
		float dragSpeed = this.momentum.magnitude;
		// Caps this frame's step at MaxSpeed per second, so momentum 10 with a cap of 2 moves 2
		// this frame.
		if (dragSpeed > this.MaxSpeed * Time.deltaTime)
		{
			this.momentum = this.momentum * (this.MaxSpeed * Time.deltaTime / dragSpeed);
		}
		if (this.momentum.x != 0f)
		{
			// Moving into a stopper that is set reverses the motion and damps it to a fifth. State
			// 2 skips this on the right side.
			if (this.momentum.x > 0f && this.right.stop)
			{
				if (this.bounce < 2)
				{
					this.momentum.x = -this.momentum.x * 0.2f;
					this.bounce = 1;
				}
			}
			else if (this.momentum.x < 0f && this.left.stop && this.bounce > -2)
			{
				this.momentum.x = -this.momentum.x * 0.2f;
				this.bounce = -1;
			}
			// Once the stopper clears after a bounce, the motion stops and state 2 blocks further
			// drags toward that side.
			if (this.bounce == 1 && !this.right.stop)
			{
				this.momentum.x = 0f;
				this.bounce = 2;
			}
			if (this.bounce == -1 && !this.left.stop)
			{
				this.momentum.x = 0f;
				this.bounce = -2;
			}
			// After a bounce, nextMomentum takes the reversed value, so subtracting the applied
			// step leaves none for the next frame.
			if (this.bounce != 0)
				nextMomentum.x = this.momentum.x;
			float delta = this.momentum.x;
			this.CamTrans.position += this.CamTrans.right * delta;
			// nextMomentum keeps the unclamped value minus what was applied, so excess speed
			// carries into later frames, except near a stopper.
			nextMomentum.x -= delta;
		}
		if (this.momentum.y != 0f)
		{
			if (this.momentum.y > 0f && this.top.stop)
			{
				if (this.bounceY < 2)
				{
					this.momentum.y = -this.momentum.y * 0.2f;
					this.bounceY = 1;
				}
			}
			else if (this.momentum.y < 0f && this.bottom.stop && this.bounceY > -2)
			{
				this.momentum.y = -this.momentum.y * 0.2f;
				this.bounceY = -1;
			}
			if (this.bounceY == 1 && !this.top.stop)
			{
				this.momentum.y = 0f;
				this.bounceY = 2;
			}
			if (this.bounceY == -1 && !this.bottom.stop)
			{
				this.momentum.y = 0f;
				this.bounceY = -2;
			}
			float delta = this.momentum.y;
			this.CamTrans.position += this.CamTrans.forward * delta;
			nextMomentum.y -= delta;
		}
		this.momentum = nextMomentum;
	}

	public static Vector3 WorldPoint()
	{
		Vector3 TapCoord = new Vector3(UICamera.lastTouchPosition.x, UICamera.lastTouchPosition.y, 0f);
		return TouchBackground.instance.worldCam.ScreenToWorldPoint(TapCoord);
	}

	public static Vector3 WorldPoint(float z)
	{
		Vector3 TapCoord = new Vector3(UICamera.lastTouchPosition.x, UICamera.lastTouchPosition.y, 0f);
		Vector3 _worldPos = TouchBackground.instance.worldCam.ScreenToWorldPoint(TapCoord);
		_worldPos.z = z;
		return _worldPos;
	}

	/// <summary>
	/// The first press ray-casts up to 132 units against layerMask, and a hit captures the touch
	/// for that collider. A miss tries longPressMask and may start the long-press timer. Every path
	/// that doesn't return then records tapPos as the start of a gesture.
	/// </summary>
	private void OnPress(bool pressed)
	{
		if (!this.touched && pressed)
		{
			Vector3 TapCoord = new Vector3(UICamera.lastTouchPosition.x, UICamera.lastTouchPosition.y, 0f);
			Ray ray = this.worldCam.ScreenPointToRay(TapCoord);
			RaycastHit hitInfo;
			if (Physics.Raycast(ray, out hitInfo, 132f, this.layerMask))
			{
				this.setTouch(hitInfo.collider);
				if (this.GestureAlwaysOn)
				{
					this.tapPos = UICamera.lastTouchPosition;
				}
				return;
			}
			else
			{
				ray = this.worldCam.ScreenPointToRay(TapCoord);
				if (Physics.Raycast(ray, out hitInfo, 132f, this.longPressMask))
				{
					base.StartCoroutine(LongPressMessage(hitInfo.collider));
				}
			}
		}
		if (!pressed)
		{
			// Releasing within 0.1 s of the last drag keeps momentum, so the camera glides on,
			// while a slower release stops it. StopAllCoroutines cancels a pending long press.
			if (Time.time - this.dragTime > 0.1f)
			{
				this.momentum = Vector2.zero;
			}
			base.StopAllCoroutines();
			this.unsetTouch();
		}
		else
		{
			this.tapPos = UICamera.lastTouchPosition;
		}
	}

	/// <summary>
	/// Sends LongPress after 0.2 s unless a second finger appears, the camera starts moving or the
	/// touch is released (OnPress stops it).
	/// </summary>
	private System.Collections.IEnumerator LongPressMessage(Collider target)
	{
		float timer = 0;
		while (timer < 0.2f)
		{
			timer += Time.deltaTime;
			yield return null;
			if (Input.touchCount > 1 || momentum.x != 0f || momentum.y != 0f)
				yield break;
		}
		target.SendMessage("LongPress", SendMessageOptions.DontRequireReceiver);
	}

	/// <summary>
	/// A captured touch forwards the drag to its collider. Unless GestureAlwaysOn is set, it then
	/// neither pans nor checks gestures.
	/// </summary>
	private void OnDrag(Vector2 delta)
	{
		if (this.touched)
		{
			touchedObject.SendMessage("OnDrag", delta, SendMessageOptions.DontRequireReceiver);
			if (!this.GestureAlwaysOn)
			{
				return;
			}
		}
		// A zero tapPos means no gesture is being tracked, as after a gesture fires and until the
		// next press.
		if (tapPos != Vector2.zero)
		{
			if (this.RotateEnabled && Input.touchCount > 1)
			{
				for (int i = 0; i < Input.touchCount; ++i)
				{
					if (Input.GetTouch(i).phase == TouchPhase.Moved)
					{
						delta = Input.GetTouch(i).deltaPosition;
						for (int j = 0; j < Input.touchCount; ++j)
						{
							if (j != i)
							{
								Vector2 pos1 = Input.GetTouch(j).position;
								Vector2 pos2 = Input.GetTouch(i).position;
								// Cross product of the other finger's offset and this finger's
								// move. It is positive when the move turns counterclockwise around
								// the other finger, and the camera root then turns about world up
								// around a point CamRotateRadius ahead, at CamRotateSpeed degrees
								// per second.
								float c = (pos2.x - pos1.x) * (pos2.y + delta.y - pos1.y) - (pos2.y - pos1.y) * (pos2.x + delta.x - pos1.x);

								if (c > 0)
								{
									this.CamTrans.RotateAround(this.CamTrans.position + this.CamTrans.forward * CamRotateRadius, Vector3.up, this.CamRotateSpeed * Time.deltaTime);
								}
								else if (c < 0)
								{
									this.CamTrans.RotateAround(this.CamTrans.position + this.CamTrans.forward * CamRotateRadius, Vector3.up, -this.CamRotateSpeed * Time.deltaTime);
								}
								// Only the first moving finger is used, and rotation replaces
								// panning for this drag event.
								return;
							}
						}
					}
				}
			}
			// Distance from the press to the current touch. The larger axis picks a vertical or a
			// horizontal swipe, and each swipe can fire only 1 s after the last one.
			Vector2 deltaPos = UICamera.lastTouchPosition - tapPos;
			if (deltaPos.x * deltaPos.x < deltaPos.y * deltaPos.y)
			{
				if (this.UpIsRight)
				{
					// The swipe threshold is a squared length over 1% of the screen area. On 1000
					// by 2000 pixels that means above 20000, about 141 px. Up calls
					// GestureHorizontal(false) and down passes true.
					if (deltaPos.y > 0 && deltaPos.sqrMagnitude > Screen.height * Screen.width * 0.01f)
					{
						if (Time.time - cooldownTimer > 1f)
						{
							cooldownTimer = Time.time;
							if (this.GestureHorizontal != null)
								this.GestureHorizontal (false);
							tapPos = Vector2.zero;
						}
					}
					else if (deltaPos.y < 0 && deltaPos.sqrMagnitude > Screen.height * Screen.width * 0.01f)
					{
						if (Time.time - cooldownTimer > 1f)
						{
							cooldownTimer = Time.time;
							if(this.GestureHorizontal != null)
								this.GestureHorizontal(true);
							tapPos = Vector2.zero;
						}
					}
				}
				else
				{
					// Vertical swipes must exceed 10% of the screen height. Up passes false and
					// down passes true.
					if (deltaPos.y > Screen.height * 0.1f)
					{
						if (Time.time - cooldownTimer > 1f)
						{
							cooldownTimer = Time.time;
							if(this.GestureVertical != null)
								this.GestureVertical(false);
							tapPos = Vector2.zero;
						}
					}
					else if (deltaPos.y < -Screen.height * 0.1f)
					{
						if (Time.time - cooldownTimer > 1f)
						{
							cooldownTimer = Time.time;
							if(this.GestureVertical != null)
								this.GestureVertical(true);
							tapPos = Vector2.zero;
						}
					}
				}
			}
			else
			{
				if (deltaPos.x > Screen.width * 0.1f)
				{
					if (Time.time - cooldownTimer > 1f)
					{
						cooldownTimer = Time.time;
						if(this.GestureHorizontal != null)
							this.GestureHorizontal(false);
						tapPos = Vector2.zero;
					}
				}
				else if (deltaPos.x < -Screen.width * 0.1f)
				{
					if (Time.time - cooldownTimer > 1f)
					{
						cooldownTimer = Time.time;
						if(this.GestureHorizontal != null)
							this.GestureHorizontal(true);
						tapPos = Vector2.zero;
					}
				}
			}
		}

		// Applies the same stopper lock as DragX before the drag reaches DragX and DragY. The
		// gesture checks above still run.
		if (this.bounce == 2)
		{
			if (delta.x < 0f)
			{
				return;
			}
			this.bounce = 0;
		}
		if (this.bounce == -2)
		{
			if (delta.x > 0f)
			{
				return;
			}
			this.bounce = 0;
		}
		if (this.directionEnable == TouchBackground.DirectionEnum.AllDirection || this.directionEnable == TouchBackground.DirectionEnum.Horizontal)
		{
			this.DragX(delta.x);
		}
		if (this.directionEnable == TouchBackground.DirectionEnum.AllDirection || this.directionEnable == TouchBackground.DirectionEnum.Vertical)
		{
			this.DragY(delta.y);
		}
	}

	private void DragX(float x)
	{
		if (this.bounce == 2)
		{
			if (x < 0f)
			{
				return;
			}
			this.bounce = 0;
		}
		if (this.bounce == -2)
		{
			if (x > 0f)
			{
				return;
			}
			this.bounce = 0;
		}
		// A drag against the current motion replaces it instead of adding to it. Momentum 3 with x
		// 1 becomes -CamSpeed, while x -1 makes it 3 + CamSpeed.
		if (this.momentum.x * x > 0f)
		{
			this.momentum.x = -x * CamSpeed;
		}
		else
		{
			this.momentum.x -= x * CamSpeed;
		}
		// dragTime lets a quick release keep the glide in OnPress.
		this.dragTime = Time.time;
	}

	private void DragY(float y)
	{
		if (this.bounceY == 2)
		{
			if (y < 0f)
			{
				return;
			}
			this.bounceY = 0;
		}
		if (this.bounceY == -2)
		{
			if (y > 0f)
			{
				return;
			}
			this.bounceY = 0;
		}
		if (this.momentum.y * y > 0f)
		{
			this.momentum.y = -y * CamSpeed;
		}
		else
		{
			this.momentum.y -= y * CamSpeed;
		}
		this.dragTime = Time.time;
	}

	private void setTouch(Collider col)
	{
		this.touched = true;
		this.touchedObject = col;
		// The touched collider gets OnPress(true) and every drag until release. unsetTouch then
		// sends the matching OnPress(false).
		col.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
	}

	private void unsetTouch()
	{
		if (!this.touched)
		{
			return;
		}
		touchedObject.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
		this.touched = false;
		this.touchedObject = null;
	}

	public void SetDraggable(bool on)
	{
		this.momentum = Vector2.zero;
		this.DragEnabled = on;
	}

	[System.Serializable]
	public enum DirectionEnum
	{
		AllDirection,
		Horizontal,
		Vertical
	}
}
