using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[AddComponentMenu("RallaDor/Simple Profiler")]
public class SimpleProfiler : MonoBehaviour 
{
	public UILabel profilerLabel1;
	public UILabel profilerLabel2;
	public UILabel profilerLabel3;
	public UISprite bloomHintSprt;
	public bool showFPS;
	public bool showDrawcalls;
	public bool printDrawObjects;
	public bool showAllTris;
	public bool benchmark;
	public bool bloomDisabler;
	
	private int drawcalls;
	[HideInInspector]public string fpsBench; // Placeholder for FPS benchmark result (float)

	/// <summary>
	/// Number of draw-call printouts left; a left click sets it back to 1 to print one more
	/// listing.
	/// </summary>
	private int drawCountCicle = 3;
	
	public int benchTime = 5;
	
	float accum   = 0;
	int frames    = 0;
	float timeleft;
	float updateInterval = 0.5f;
	int trisCountCicle =  50;
	private Camera mainCamera;
	private List<float> avarageFPS = new List<float>();
	
	private GameObject[] allObjects;

	private void Awake()
	{
		NullCheck();
	}
	
	// Use this for initialization
	void Start () 
	{
		// Benchmark is forced on for every scene, whatever the Inspector says.
		benchmark = true;
		timeleft = updateInterval;
		mainCamera = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Camera>();
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(showFPS)
		{
			FPS();
			profilerLabel1.gameObject.SetActive(true);
		}
		else
		{
			profilerLabel1.gameObject.SetActive(false);
		}

		
		if(showDrawcalls)
		{
			DrawCalls();
			profilerLabel2.gameObject.SetActive(true);
		}
		
		if(Input.GetMouseButtonDown(0))
		{
			drawCountCicle = 1;
		}
		
		// The printing pass turns off the regular draw-call display and runs only while
		// drawCountCicle is above 0.
		if(printDrawObjects && drawCountCicle != 0)
		{
			showDrawcalls = false;
			DrawCalls();
			profilerLabel2.gameObject.SetActive(true);
		}
		
		// Counts triangles for 50 frames, then stops, since each count scans every mesh.
		if(showAllTris && trisCountCicle != 0)
		{
			Tris();
			profilerLabel3.gameObject.SetActive(true);
		}
		
		// The first 3 seconds are skipped so load hitches do not lower the average.
		if(Time.realtimeSinceStartup >= 3 && benchmark)
		{
			BenchMark();
		}
	}
	
	private void FPS()
	{
		timeleft -= Time.deltaTime;
		// Adds the frame rate of each frame scaled by timeScale; averaging it over 0.5 s smooths
		// the figure.
		accum += Time.timeScale/Time.deltaTime;
		++frames;
		
		if( timeleft <= 0.0 )
		{
			float fps = accum/frames;
			// The label shows rounded level time, not FPS; only its color shows FPS.
			profilerLabel1.text = Mathf.Round(LevelLogic.timeSinceStart) + " sec"; 
			
			// Exactly 30 fps and 50 or more show green, since neither colored range includes those
			// values.
			if(fps < 50 && fps > 30)
			{
				profilerLabel1.color = Color.yellow;
			}
			else if(fps < 30)
			{
				profilerLabel1.color = Color.red;
			}
			else
			{
				profilerLabel1.color = Color.green;
			}
			
			if(Time.realtimeSinceStartup >= 3 && benchmark)
			{
				// Samples are collected only when showFPS is on, because FPS() is only called
				// then.
				avarageFPS.Add (fps);
			}
			
			timeleft = updateInterval;
			accum    = 0.0f;
			frames   = 0;
		}
	}

	private void BenchMark()	// This function does FPS benchmarking on the first level. And sets bloom to FALSE if
	{							// FPS is not satisfactory. Works in a very simple way: if FPS <= 30 sets bloom to FALSE
		float sum = 0;			// else leaves it alone. Also displays a message.

		// Runs once exactly benchTime*2 samples are in; with benchTime 5 that is 10 samples, about
		// 5 s.
		if(avarageFPS.Count == benchTime*2) // For benchTime secs FPS is sampled every 0.5 secs, two samples per sec
		{
			foreach(float singleFPS in avarageFPS)
			{
				sum += singleFPS;
			}
			fpsBench = (sum/avarageFPS.Count).ToString();

			// Bloom is turned off only when bloomDisabler is set or the loaded level is 1;
			// otherwise the average is only displayed.
			if(!bloomDisabler && Application.loadedLevel != 1) // Output benchrmark result during game process
			{
				profilerLabel3.text = "Benchmark done. Avg FPS: " + fpsBench;
			}
			else // End of benchmark
			{
				// Average rounded to int, so 30.4 counts as 30 and disables bloom. BLOOM_FIXED
				// stops this once the player has set bloom.
				if(Mathf.RoundToInt(sum/avarageFPS.Count) <= 30 && MainMenu.BLOOM_FIXED == "false") 
				{
					bloomHintSprt.gameObject.SetActive(true);
					profilerLabel3.gameObject.SetActive(true);
					profilerLabel3.text = "[00FFFF]Bloom disabled due to insufficient FPS amount!\nYou can turn it [FFFFFF]ON[-] in the [FFFFFF]OPTIONS[-] afterwards.";
					PlayerPrefs.SetString("fps_fix", "true");
					PlayerPrefs.SetString("bloom", "false");
					(mainCamera.GetComponent("BloomOptimized")as MonoBehaviour).enabled = false;
					StartCoroutine("HideBloomHint");
				}
			}

			// Cleared after one evaluation so the benchmark runs only once per load of this
			// component.
			benchmark = false;
		}
	}

	private IEnumerator HideBloomHint()
	{
		yield return new WaitForSeconds(10);
		bloomHintSprt.gameObject.SetActive(false);
		profilerLabel3.gameObject.SetActive(false);
		Debug.Log("Hint hid");
	}
	
	private void DrawCalls()		// DrawCalls - [HEAVY] Unity's method of counting hardware calls. The more draw calls there is,
	{								// the slower is the game performance. This profiler is simple, Camera doesn't count the 
									//drawcalls that outside of it's range, so It uses Renderer.isVisible method.
		allObjects = FindObjectsOfType(typeof(GameObject)) as GameObject[];
		
		// Counts visible renderers, not real draw calls; batching and multi-material objects make
		// the true number differ.
		foreach(GameObject go in allObjects)
		{
			Renderer r = go.GetComponent(typeof(Renderer)) as Renderer;		// Get Renderer comlponent
			if (r && r.isVisible)											// If any renderer component & object is visible
			{
				drawcalls++;												// Increase drawcall count
				if(printDrawObjects)                                        // If print flag == true
					print(go);												// Print all the visible objects
			}
		}
		
		profilerLabel2.text = "Drawcalls: " + drawcalls;
		drawcalls = 0;
		if(printDrawObjects)
			drawCountCicle--;
	}
	
	private void Tris()				// Triangles - [HEAVY] It's also one of the slowest solutions, because it has double for loop
	{								// in it. All meshes processed separatly and then added into one variable. All of these
		int triangles = 0;			// needed for count of TRIS and VERT.
		int vertices = 0;
		MeshFilter[] allMeshFilters = (MeshFilter[]) FindObjectsOfType(typeof(MeshFilter));
		SkinnedMeshRenderer[] allSkinnedMeshRenderers = (SkinnedMeshRenderer[])FindObjectsOfType(typeof(SkinnedMeshRenderer));
		
		foreach (MeshFilter meshFilter in allMeshFilters)                   // first foreach
		{
			vertices += meshFilter.sharedMesh.vertexCount;					// All vertices
			// An index array holds three entries per triangle: 36 indices give 12 triangles.
			triangles += meshFilter.sharedMesh.triangles.Length / 3;			// All triangles
		}
		
		foreach (SkinnedMeshRenderer skinnedMeshRenderer in allSkinnedMeshRenderers) // second foreach
		{
			vertices += skinnedMeshRenderer.sharedMesh.vertexCount;				// All vertices
			triangles += skinnedMeshRenderer.sharedMesh.triangles.Length / 3;		// All triangles
		}
		
		profilerLabel3.text = " Total = Tris: " + triangles + " Verts: " + vertices;
		trisCountCicle--;
	}
	
	private void NullCheck()         	// Null checker. If one or more labels are misssing, this function 
	{									// will display a debug massage
		if( profilerLabel1 == null || profilerLabel2 == null || profilerLabel3 == null )
		{
			Debug.LogError("ERR: Debug lables are missing!" );
		}
	}
}
