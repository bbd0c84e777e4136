// Stand-in for Facebook sign-in and its profile pictures (no network to Facebook): sign-in always
// succeeds as a local test user, as the Google Play stand-in's does, and a user's picture is a blank
// placeholder texture named after the user's id.
using System.Collections.Generic;
using UnityEngine;

public static class FacebookSignIn
{
	static readonly Dictionary<string, Texture2D> pictures = new Dictionary<string, Texture2D>();

	// The signed-in user's id; null before sign-in.
	public static string userId { get; private set; }

	public static string LogIn()
	{
		if (userId == null) userId = "local-test-user";
		return userId;
	}

	// One picture per user id; null for no id.
	public static Texture2D Picture(string id)
	{
		if (string.IsNullOrEmpty(id)) return null;
		Texture2D pic;
		if (!pictures.TryGetValue(id, out pic)) pictures[id] = pic = new Texture2D(50, 50) { name = "fb " + id };
		return pic;
	}
}
