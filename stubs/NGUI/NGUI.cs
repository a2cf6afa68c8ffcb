// Stand-in for the NGUI interface library: the widgets' values, position tweens on unscaled time,
// event delegates and UI sounds.
using System.Collections.Generic;
using UnityEngine;

public class UILabel : MonoBehaviour
{
	public string text = string.Empty;
}

public class UISprite : MonoBehaviour
{
	public float fillAmount = 1;
}

public class UISlider : MonoBehaviour
{
	public float value;
}

public class EventDelegate
{
	public delegate void Callback();

	Callback callback;

	public static void Add(List<EventDelegate> list, Callback callback)
	{
		if(!list.Exists(d => d.callback == callback))
			list.Add(new EventDelegate { callback = callback });
	}

	public static void Remove(List<EventDelegate> list, Callback callback)
	{
		list.RemoveAll(d => d.callback == callback);
	}

	internal void Execute()
	{
		callback();
	}
}

public abstract class UITweener : MonoBehaviour
{
	// The tween whose onFinished is running.
	public static UITweener current;
	public float delay;
	public float duration = 1;
	public List<EventDelegate> onFinished = new List<EventDelegate>();
	float elapsed;

	public void ResetToBeginning()
	{
		elapsed = 0;
		Sample(0);
	}

	// Runs on unscaled time and turns itself off at its end.
	protected void Update()
	{
		elapsed += Time.unscaledDeltaTime;
		if(elapsed < delay)
			return;
		float factor = System.Math.Min(1, (elapsed - delay) / duration);
		Sample(factor);
		if(factor < 1)
			return;
		enabled = false;
		current = this;
		foreach(EventDelegate finished in onFinished.ToArray())
			finished.Execute();
		current = null;
	}

	protected abstract void Sample(float factor);
}

public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;

	protected override void Sample(float factor)
	{
		transform.localPosition = from + (to - from) * factor;
	}
}

public static class NGUITools
{
	public static void PlaySound(AudioClip clip)
	{
		Engine.Played.Add(clip.name);
	}
}
