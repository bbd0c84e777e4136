using UnityEngine;
using System.Collections.Generic;
using TextLocalization;

/// <summary>
/// Shows queued dialog lines one at a time; a click closes the current line, calls its callback and
/// the listeners, then shows the next. The window hides while the queue is empty.
/// </summary>
public class DialogWindow : MonoBehaviour {

	static DialogWindow instance;
	static Queue<DialogData> queue = new Queue<DialogData>();
	static GenericCallback<bool> listeners;

	public UILabel content;
	DialogData current;

	void Awake(){
		instance = this;
		ShowNext();
	}

	// Lines still queued belong to the scene that is going away.
	void OnDestroy(){
		if(instance != this)
			return;
		instance = null;
		queue.Clear();
		listeners = null;
	}

	public static void Add(DialogData dialog){
		queue.Enqueue(dialog);
		if(instance != null && instance.current == null)
			instance.ShowNext();
	}

	public static void AddListener(GenericCallback<bool> listener){
		listeners += listener;
	}

	public static void RemoveListener(GenericCallback<bool> listener){
		listeners -= listener;
	}

	void ShowNext(){
		current = queue.Count > 0 ? queue.Dequeue() : null;
		if(current != null)
			content.text = current.content;
		gameObject.SetActive(current != null);
	}

	void OnClick(){
		DialogData closed = current;
		if(closed == null)
			return;
		current = null;
		DarkTonic.MasterAudio.MasterAudio.PlaySoundAndForget("Click");
		if(closed.callback != null)
			closed.callback(true);
		if(listeners != null)
			listeners(true);
		if(current == null)
			ShowNext();
	}
}
