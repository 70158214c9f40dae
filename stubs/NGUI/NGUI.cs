// Stand-in for the NGUI interface kit: widgets keep their text, sprite, colour and values; nothing
// is drawn. Buttons reach the game by messages, which the host sends as NGUI would.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public Color color = Color.white;
	public float alpha { get { return color.a; } set { color.a = value; } }
}

public class UILabel : UIWidget
{
	string labelText = "";

	/// <summary>As in Unity, a widget changes on the main thread only: set from another thread, it throws.</summary>
	public string text { get { return labelText; } set { StandIn.Host.RequireMainThread("UILabel.text"); labelText = value; } }
}

public class UISprite : UIWidget
{
	public string spriteName = "";
}

public class UISlider : MonoBehaviour
{
	public float sliderValue;
}

public class UIInput : MonoBehaviour
{
	public string text = "";
	public Color activeColor = Color.white;
}

public class UIPanelAlpha : MonoBehaviour
{
	public float alpha = 1f;
}

public class UIButtonMessage : MonoBehaviour { }
public class UIButtonSound : MonoBehaviour { }
public class UIAtlas : MonoBehaviour { }

public class UIRoot : MonoBehaviour
{
	public int manualHeight = 720;
}

public class IgnoreTimeScale : MonoBehaviour { }

/// <summary>Moves its camera by drags and scrolls while pressed or not; scale maps screen units to world units.</summary>
public class UIDraggableCamera : IgnoreTimeScale
{
	public Vector2 scale = new Vector2(0.01f, 0.01f);
	public bool pressed;

	public void Press(bool isPressed) { pressed = isPressed; }
	public void Drag(Vector2 delta) { transform.position -= new Vector3(delta.x * scale.x, delta.y * scale.y, 0); }
	public void Scroll(float delta) { transform.position -= new Vector3(0, delta * scale.y, 0); }
}

/// <summary>Types its label's text out, charsPerSecond at a time, then removes itself.</summary>
public class TypewriterEffect : MonoBehaviour
{
	public int charsPerSecond = 40;
	UILabel label;
	string fullText;
	float shown;

	void Update()
	{
		if (label == null)
		{
			label = GetComponent<UILabel>();
			if (label == null) { Destroy(this); return; }
			fullText = label.text;
		}
		shown += charsPerSecond * Time.deltaTime;
		int count = Mathf.RoundToInt(shown);
		label.text = fullText.Substring(0, System.Math.Min(count, fullText.Length));
		if (count >= fullText.Length) Destroy(this);
	}
}

public static class NGUITools
{
	public static float soundVolume = 1f;

	public static bool GetActive(GameObject go) { return go != null && go.activeInHierarchy; }

	public static T FindInParents<T>(GameObject go) where T : Component
	{
		for (Transform t = go.transform; t != null; t = t.parent)
		{
			T found = t.GetComponent<T>();
			if (found != null) return found;
		}
		return null;
	}
}
