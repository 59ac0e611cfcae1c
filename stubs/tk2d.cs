// Stand-in for the sprite add-on: the animator keeps the clip it was told to play; no frames run.
using UnityEngine;

public class tk2dSpriteAnimator : Component
{
	public string clip;

	public int CurrentFrame { get { return 0; } }

	public void Play(string name) { clip = name; }

	public void Pause() { }

	public void Resume() { }
}

public static class tk2dSystem
{
	public static string CurrentPlatform;
}
