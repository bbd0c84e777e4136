/*
 * Ping-pongs a UISprite through frames named by the integers from start to end. It steps one frame
 * each time timer, which rises by speed per second, reaches 1.
 */
using UnityEngine;

public class AnimatedSprite : MonoBehaviour
{
	public int start;

	public int end;

	public UISprite mySprite;

	public float speed;

	private int current;

	private float timer;

	private int next = 1;

	private void OnEnable()
	{
		this.current = this.start;
		this.mySprite.spriteName = this.current.ToString();
		this.timer = 0f;
		this.next = 1;
	}

	private void Update()
	{
		this.timer += Time.deltaTime * this.speed;
		if (this.timer < 1f)
		{
			return;
		}
		this.timer = 0f;
		this.current += this.next;
		this.mySprite.spriteName = this.current.ToString();
		// Turns before the next step would leave the range, so start 1 and end 3 give the names 1,
		// 2, 3, 2, 1, 2 and so on.
		if (this.current + this.next > this.end || this.current + this.next < this.start)
		{
			this.next *= -1;
		}
	}
}
