/*
 * Passes NGUI press, drag and scroll events from this object to a UIDraggableCamera. Drag is
 * passed on only while CameraFocus.isScouting is true, and each passed drag sets the shared static
 * isDrag, which nothing in this class clears.
 */
using UnityEngine;

[ExecuteInEditMode]
public class CamCustom : IgnoreTimeScale 
{
	public UIDraggableCamera draggableCamera;
	public static bool isDrag = false;

	[HideInInspector][SerializeField] Component target;

	void Awake ()
	{
		// A serialized target is turned into draggableCamera once, adding the component if it is
		// missing. The target is then cleared so this branch is skipped on later loads.
		if (target != null)
		{
			if (draggableCamera == null)
			{
				draggableCamera = target.GetComponent<UIDraggableCamera>();
				if (draggableCamera == null) draggableCamera = target.gameObject.AddComponent<UIDraggableCamera>();
			}
			target = null;
		}
		else if (draggableCamera == null)
		{
			// With no target or camera set, the camera is looked up on this object's parents.
			draggableCamera = NGUITools.FindInParents<UIDraggableCamera>(gameObject);
		}
	}

	void OnPress (bool isPressed)
	{
		if (enabled && NGUITools.GetActive(gameObject) && draggableCamera != null)
		{
			draggableCamera.Press(isPressed);
		}
	}

	void OnDrag (Vector2 delta)
	{
		if (CameraFocus.isScouting)
		{
			if (enabled && NGUITools.GetActive(gameObject) && draggableCamera != null)
			{
				draggableCamera.Drag(delta);
				isDrag = true;
			}
		}
	}

	void OnScroll (float delta)
	{
		if (enabled && NGUITools.GetActive(gameObject) && draggableCamera != null)
		{
			draggableCamera.Scroll(delta);
		}
	}
}
