// Stand-in for the iTween animation kit (iTween and iTweenEvent). An event carries the values a
// scene gives it; Play runs it for its delay and time, then sends its oncomplete message. Nothing
// moves: the cutscenes' timing is what the game reads.
using System.Collections;
using System.Linq;
using UnityEngine;

public class iTweenEvent : MonoBehaviour
{
	public string tweenName = "";
	public float time = 1f;
	public float delay;
	public string oncomplete;
	public GameObject oncompletetarget;
	public object oncompleteparams;
	internal int running;

	public static iTweenEvent GetEvent(GameObject obj, string name)
	{
		return obj.GetComponents<iTweenEvent>().FirstOrDefault(e => e.tweenName == name);
	}

	public void Play() { StartCoroutine(Run()); }

	IEnumerator Run()
	{
		if (delay > 0) yield return new WaitForSeconds(delay);
		running++;
		yield return new WaitForSeconds(time);
		running--;
		if (!string.IsNullOrEmpty(oncomplete))
		{
			GameObject target = oncompletetarget != null ? oncompletetarget : gameObject;
			if (oncompleteparams != null) target.SendMessage(oncomplete, oncompleteparams);
			else target.SendMessage(oncomplete);
		}
	}
}

public static class iTween
{
	public static int Count(GameObject target)
	{
		return target.GetComponents<iTweenEvent>().Sum(e => e.running);
	}
}
