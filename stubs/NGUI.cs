// Stand-in for NGUI, the game's UI library: plain components with the members that the scripts
// use. Nothing is drawn; the host plays clicks and drags through UIEventListener and scrolls
// through UICenterOnChild.CenterOn.
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIWidget : MonoBehaviour { public Color color = new Color(1, 1, 1, 1); }
public class UILabel : UIWidget { public string text; }
public class UISprite : UIWidget { }
public class UIButton : MonoBehaviour { }
public class UIPanel : MonoBehaviour { }
public class UIScrollBar : MonoBehaviour { }

public class UISlider : MonoBehaviour
{
	public List<Action> onChange = new List<Action>();
	float current;

	/// <summary>Setting a new value runs the onChange delegates.</summary>
	public float value
	{
		get => current;
		set { if (current == value) return; current = value; onChange.ForEach(callback => callback()); }
	}
}

public static class EventDelegate
{
	public static void Add(List<Action> list, Action callback) => list.Add(callback);
}

public class UIEventListener : MonoBehaviour
{
	public Action<GameObject> onClick;
	public Action<GameObject, Vector2> onDrag;
	public static UIEventListener Get(GameObject go) => go.GetComponent<UIEventListener>() ?? go.AddComponent<UIEventListener>();
}

/// <summary>Moves its object's localPosition to the target over the duration, frame by frame.</summary>
public class TweenPosition : MonoBehaviour
{
	Vector3 from, to;
	float duration, elapsed;

	public static TweenPosition Begin(GameObject go, float duration, Vector3 pos)
	{
		var tween = go.GetComponent<TweenPosition>() ?? go.AddComponent<TweenPosition>();
		tween.from = go.transform.localPosition;
		tween.to = pos;
		tween.duration = duration;
		tween.elapsed = 0;
		tween.enabled = true;
		return tween;
	}

	void Update()
	{
		elapsed += Time.deltaTime;
		enabled = elapsed < duration;
		transform.localPosition = enabled ? from + (to - from) * (elapsed / duration) : to;
	}
}

/// <summary>Springs its object's localPosition toward the target at that strength; onFinished runs on arrival.</summary>
public class SpringPanel : MonoBehaviour
{
	Vector3 target;
	float strength;
	public Action onFinished;

	public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
	{
		var spring = go.GetComponent<SpringPanel>() ?? go.AddComponent<SpringPanel>();
		spring.target = pos;
		spring.strength = strength;
		spring.onFinished = null;
		spring.enabled = true;
		return spring;
	}

	void Update()
	{
		var next = transform.localPosition + (target - transform.localPosition) * (1 - (float)Math.Exp(-strength * Time.deltaTime));
		enabled = (target - next).magnitude >= 1;
		transform.localPosition = enabled ? next : target;
		if (!enabled) onFinished?.Invoke();
	}
}

/// <summary>Lives on a grid inside a panel; CenterOn springs the panel so that the child is centered.</summary>
public class UICenterOnChild : MonoBehaviour
{
	public Action onFinished;
	public GameObject centeredObject;

	public void CenterOn(Transform target)
	{
		centeredObject = target.gameObject;
		var panel = transform.parent;
		var pos = new Vector3(-target.localPosition.x, panel.localPosition.y, panel.localPosition.z);
		SpringPanel.Begin(panel.gameObject, pos, 8).onFinished = onFinished;
	}
}
