// Stand-in for the BloomOptimized image effect: a plain behaviour that GetComponent("BloomOptimized")
// finds and the game switches on and off. It draws nothing.
using UnityEngine;

public class BloomOptimized : MonoBehaviour { }
