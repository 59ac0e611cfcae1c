// Stand-in for the tween extension: nothing is drawn, so a fade only sets the object's alpha,
// kept for the host's screen print, once its delay and time have passed.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public static class FadeExtension
{
	public static readonly Dictionary<GameObject, float> alphas = new Dictionary<GameObject, float>();

	public static void FadeTo(this GameObject target, float alpha, float time, float delay)
	{
		Engine.start(null, null, fade(target, alpha, delay + time));
	}

	static IEnumerator fade(GameObject target, float alpha, float after)
	{
		yield return new WaitForSeconds(after);
		alphas[target] = alpha;
	}
}
