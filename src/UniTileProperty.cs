/*
 * A serializable string key/value pair, so Unity can store it as a field.
 */
using UnityEngine;

[System.Serializable]
public class UniTileProperty
{
	public string key;
	public string value;
}
