using UnityEngine;

/// <summary>
/// A value that changes by a fixed step every interval of game time and reports each step through
/// timeIncrement. A looper object kept across scenes drives it until release.
/// </summary>
public class LogTime {

	float interval;
	float increment;
	float time;
	float elapsed;
	LogTimeLooper looper;
	static GameObject loopers;
	public event timerEvent timeIncrement;

	public LogTime(float _interval, float _increment){
		interval = _interval;
		increment = _increment;
		if(loopers == null){
			loopers = new GameObject("LogTime");
			Object.DontDestroyOnLoad(loopers);
		}
		GameObject go = new GameObject("Looper");
		go.transform.parent = loopers.transform;
		looper = go.AddComponent<LogTimeLooper>();
		looper.owner = this;
	}

	public void setTime(float _time){
		time = _time;
	}

	public void renameLooper(string name){
		if(looper != null)
			looper.gameObject.name = name;
	}

	public void release(){
		if(looper != null)
			Object.Destroy(looper.gameObject);
		looper = null;
	}

	internal void Tick(float deltaTime){
		if(interval <= 0)
			return;
		elapsed += deltaTime;
		while(elapsed >= interval && looper != null){
			elapsed -= interval;
			time += increment;
			if(timeIncrement != null)
				timeIncrement(time);
		}
	}

	public static implicit operator float(LogTime t){
		return t.time;
	}
}

public class LogTimeLooper : MonoBehaviour {
	internal LogTime owner;

	void Update(){
		owner.Tick(Time.deltaTime);
	}
}
