/*
 * Adds extension methods to NGUI widgets that set sprites and text and start fades, size tweens
 * and blinks. The tweens run on one hidden NguiUtilCoroutine object, which is created on first use
 * and kept across scene loads. AddFade and AddSize keep one pooled tween record per widget. Update
 * advances these records each frame, writes alpha or dimensions, and returns finished records to
 * their pool. A bit flag for each kind of tween lets Update return early when nothing is running.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Sprite name plus the pixel width and height to apply with it.
/// </summary>
public struct SpriteInfo{
	public string spriteName;
	public int width;
	public int height;
	
	public SpriteInfo( string _name, int _width, int _height ){
		spriteName = _name;
		width = _width;
		height = _height;
	}
}

public static class NguiUtil {
	public static void SetSprite( this UISprite sprite, SpriteInfo info ){
		sprite.spriteName = info.spriteName;
		sprite.width = info.width;
		sprite.height = info.height;
	}

	public static void SetText( this UILabel label, string text ){
		label.text = text;
	}

	/// <summary>
	/// Fades from 0 to 1, but if the widget is already fading it continues from its current alpha.
	/// </summary>
	public static void FadeIn( this UIWidget widget, float speed = 1f, bool ignoreTimeScale = true ){
		NguiUtilCoroutine.instance.AddFade( widget, 0, 1, speed, ignoreTimeScale );
	}

	public static void FadeOut( this UIWidget widget, float speed = 1f, bool ignoreTimeScale = true ){
		NguiUtilCoroutine.instance.AddFade( widget, 1, 0, speed, ignoreTimeScale );
	}

	/// <summary>
	/// Blink uses scaled time and runs loop cycles of fading in and then out, ending at alpha 0; it
	/// is not tracked in fadeList, so a fade on the same widget also writes alpha.
	/// </summary>
	public static void Blink( this UIWidget widget, float speed = 2f, int loop = 3 ){ 
		NguiUtilCoroutine.instance.StartCoroutine( NguiUtilCoroutine.instance.blink( widget, speed, loop ) );
	}

	public static void TweenSize( this UIWidget widget, float scale, float speed = 1, bool ignoreTimeScale = true ){
		NguiUtilCoroutine.instance.AddSize( widget, scale, speed, ignoreTimeScale );
	}

	public static void SetLocalizedText( this UILabel label, string text ){
		label.text = TextLocalization.Language.text(text);
	}
}

public class NguiUtilCoroutine : MonoBehaviour{

	/// <summary>
	/// First-seen size of each widget, so every TweenSize scale is relative to it; for example,
	/// 100x50 scaled by 2 ends at 200x100, and a later scale of 0.5 ends at 50x25, not 100x50.
	/// </summary>
	public static Dictionary<UIWidget, Vector2> oriSize = new Dictionary<UIWidget, Vector2>();

	static NguiUtilCoroutine _instance;
	static bool _init;
	/// <summary>
	/// Creates the host object on first access, and DontDestroyOnLoad keeps it across scene
	/// changes.
	/// </summary>
	public static NguiUtilCoroutine instance{
		get{
			if( !_init ){
				_init = true;
				GameObject temp = new GameObject();
				_instance = temp.AddComponent<NguiUtilCoroutine>();
				DontDestroyOnLoad( temp );
			}
			return _instance;
		}
	}

	/// <summary>
	/// Bit 1 means fades are active and bit 2 means size tweens are active; at 0, Update skips all
	/// work.
	/// </summary>
	int running;
	List<UIWidget> toRemove = new List<UIWidget>();
	Dictionary<UIWidget, widgetFade> fadeList = new Dictionary<UIWidget, widgetFade>();
	Dictionary<UIWidget, widgetSize> sizeList = new Dictionary<UIWidget, widgetSize>();

	void Update (){
		if( running == 0 ){
			return;
		}
	// FADE //
		if( fadeList.Count > 0 ){
			// Finished or destroyed widgets are collected in toRemove and dropped after the loop,
			// because a dictionary can't be changed while it is being enumerated.
			foreach( KeyValuePair<UIWidget, widgetFade> temp in fadeList ){
				temp.Value.Update();
				// Unity's null check also catches destroyed widgets, and their record is still
				// released.
				if( temp.Key != null ) temp.Key.alpha = temp.Value.result;
				if( temp.Value.timer >= 1 || temp.Key == null ){
					temp.Value.Release();
					toRemove.Add( temp.Key );
				}
			}
			if( toRemove.Count > 0 ){
				for( int i=0; i< toRemove.Count; i++ ){
					fadeList.Remove(toRemove[i]);
				}
				toRemove.Clear();
				if( fadeList.Keys.Count == 0 ){
					running &= ~1;
				}
			}
		}
	// SIZE //
		if( sizeList.Count > 0 ){
			foreach( KeyValuePair<UIWidget, widgetSize> temp in sizeList ){
				temp.Value.Update();
				Vector2 v2 = temp.Value.result;
				// Dimensions are truncated to whole pixels.
				if( temp.Key != null ) temp.Key.SetDimensions( (int)v2.x, (int)v2.y );
				if( temp.Value.timer >= 1 || temp.Key == null ){
					temp.Value.Release();
					toRemove.Add( temp.Key );
				}
			}
			if( toRemove.Count > 0 ){
				for( int i=0; i< toRemove.Count; i++ ){
					sizeList.Remove(toRemove[i]);
				}
				toRemove.Clear();
				if( sizeList.Keys.Count == 0 ){
					running &= ~2;
				}
			}
		}
	}

	public void AddFade( UIWidget widget, float _start, float _end, float _speed, bool _ignore ){
		if( fadeList.ContainsKey(widget) ){
			// A restart keeps the current value as the new start, so _start is ignored here.
			fadeList[widget].Reset( _end, _speed, _ignore );
		} else {
			fadeList.Add( widget, widgetFade.Get( _start, _end, _speed, _ignore ) );
		}
		running |= 1;
	}

	public void AddSize( UIWidget widget, float scale, float _speed, bool _ignore ){
		if( sizeList.ContainsKey(widget) ){
			sizeList[widget].Reset( scale, _speed, _ignore );
		} else {
			sizeList.Add( widget, widgetSize.Get( widget, scale, _speed, _ignore ) );
		}
		running |= 2;
	}
	
	public IEnumerator blink( UIWidget widget, float speed, int loop ){
		int i=0;
		while( i < loop ){
			float timer = 0;
			while( timer < 1 ){
				timer += Time.deltaTime * speed;
				widget.alpha = Mathf.Lerp( 0, 1, timer );
				yield return null;
			}
			timer = 0;
			while( timer < 1 ){
				timer += Time.deltaTime * speed;
				widget.alpha = Mathf.Lerp( 1, 0, timer );
				yield return null;
			}
			++i;
		}
	}

	class widgetFade{
		float start;
		float end;
		bool ignoreTimeScale;
		float speed;
		float _timer;

		public widgetFade( float _start, float _end, float _speed, bool _ignore ){
			start = _start;
			end = _end;
			speed = _speed;
			ignoreTimeScale = _ignore;
			_timer = 0;
		}
		static List<widgetFade> pool = new List<widgetFade>();
		/// <summary>
		/// Takes a recycled record if one is free; otherwise it allocates a new one.
		/// </summary>
		public static widgetFade Get( float start, float end, float speed, bool ignore ){
			if( pool.Count > 0 ){
				widgetFade wf = pool[0];
				wf.Reuse( start, end, speed, ignore );
				pool.RemoveAt(0);
				return wf;
			} else {
				return new widgetFade( start, end, speed, ignore );
			}
		}
		public float timer{get{ return _timer; }}
		/// <summary>
		/// Lerp clamps timer to [0,1], so once timer passes 1 the result is exactly end.
		/// </summary>
		public float result{ get{ return Mathf.Lerp( start, end, _timer ); } }
		public void Reuse( float _start, float _end, float _speed, bool _ignore ){
			start = _start;
			end = _end;
			speed = _speed;
			ignoreTimeScale = _ignore;
			_timer = 0;
		}
		public void Update(){
			// ignoreTimeScale picks unscaled delta, so fades keep running at time scale 0.
			_timer += (ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime) * speed;
		}
		/// <summary>
		/// Used when a widget is retargeted partway through a fade: start becomes the value shown
		/// now.
		/// </summary>
		public void Reset( float _end, float _speed, bool _ignore ){
			start = result;
			end = _end;
			speed = _speed;
			ignoreTimeScale = _ignore;
			_timer = 0;
		}
		public void Release(){
			pool.Add( this );
		}
	}

	class widgetSize{	
		public Vector2 originalSize;
		Vector2 start;
		Vector2 end;
		bool ignoreTimeScale;
		float speed;
		float _timer;
		
		public widgetSize( UIWidget widget, float scale, float _speed, bool _ignore ){
			if( oriSize.ContainsKey(widget) ){
				originalSize = oriSize[widget];
			} else {
				originalSize = widget.localSize;
				oriSize.Add( widget, originalSize );
			}
			start = widget.localSize;
			// The target is always the original size times scale, never the current size times
			// scale.
			end = originalSize * scale;
			speed = _speed;
			ignoreTimeScale = _ignore;
			_timer = 0;
		}
		static List<widgetSize> pool = new List<widgetSize>();
		public static widgetSize Get( UIWidget widget, float scale, float speed, bool ignore ){
			if( pool.Count > 0 ){
				widgetSize ws = pool[0];
				ws.Reuse( widget, scale, speed, ignore );
				pool.RemoveAt(0);
				return ws;
			} else {
				return new widgetSize( widget, scale, speed, ignore );
			}
		}
		public float timer{get{ return _timer; }}
		public Vector2 result{ get{ return Vector2.Lerp( start, end, _timer ); } }
		/// <summary>
		/// Mirrors the constructor, so a pooled record picks up the new widget's original size.
		/// </summary>
		public void Reuse( UIWidget widget, float scale, float _speed, bool _ignore ){
			if( oriSize.ContainsKey(widget) ){
				originalSize = oriSize[widget];
			} else {
				originalSize = widget.localSize;
				oriSize.Add( widget, originalSize );
			}
			start = widget.localSize;
			end = originalSize * scale;
			speed = _speed;
			ignoreTimeScale = _ignore;
			_timer = 0;
		}
		public void Update(){
			_timer += (ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime) * speed;
		}
		public void Reset( float scale, float _speed, bool _ignore ){
			start = result;
			end = originalSize * scale;
			speed = _speed;
			ignoreTimeScale = _ignore;
			_timer = 0;
		}
		public void Release(){
			pool.Add( this );
		}
	}
}
