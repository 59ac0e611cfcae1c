// Stand-in for the coroutine task helper: a coroutine run on the engine's hidden runner, which
// outlives scene loads and which no script's StopAllCoroutines reaches.
using System.Collections;
using UnityEngine;

public class Task
{
	bool paused, stopped;

	public Task(IEnumerator c, bool autoStart)
	{
		if (autoStart) Engine.start(null, null, run(c));
	}

	/// <summary>From the next frame on; a pause holds it between steps.</summary>
	IEnumerator run(IEnumerator c)
	{
		yield return null;
		while (!stopped)
		{
			if (paused) yield return null;
			else if (c.MoveNext()) yield return c.Current;
			else yield break;
		}
	}

	public void Pause() { paused = true; }

	public void Unpause() { paused = false; }

	public void Stop() { stopped = true; }
}
