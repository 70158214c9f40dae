/*
 * Applies the static effect settings to the scene. Awake finds the tagged background, particle,
 * environment, camera and glow objects and reads the bloom setting from PlayerPrefs, and Start
 * switches each one on or off to match. EffectsSwitch and GlowSwitch reapply the current static
 * flags whenever they are called.
 */
using UnityEngine;

public class VisualEffects : MonoBehaviour
{
    public static bool EFFECTS_BACKGROUND = true;
    public static bool EFFECTS_PARTICLES = true;
    public static bool EFFECTS_ENVIRONMENT = true;
    public static bool EFFECTS_GLOW = true;
    public static bool EFFECTS_BLOOM = true;
    
    private GameObject mapParticles_obj;
    private GameObject mapBackground_obj;
    private GameObject mapEnvironment_obj;
    private GameObject[] objWithGlow;
    
    private Camera mainCamera_obj;

    private void Awake()
    {
        mapParticles_obj = GameObject.FindGameObjectWithTag("MapParticles");
        mapBackground_obj = GameObject.FindGameObjectWithTag("MapBackground");
        mapEnvironment_obj = GameObject.FindGameObjectWithTag("Environment");
        mainCamera_obj = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Camera>();
        // The glow set is captured once here, so GlowSwitch does not toggle glow objects created
        // later.
        objWithGlow = GameObject.FindGameObjectsWithTag("Glow");
        
        if(LevelLogic.DEBUG_WINDOW)
        {
            Instantiate(Resources.Load("Prefabs/DebugWindow")); 
        }
        
        // bool.Parse accepts only "True" or "False" text, ignoring case, so the bloom key must
        // hold one of those.
        EFFECTS_BLOOM = bool.Parse(PlayerPrefs.GetString("bloom"));
    }

    private void Start()
    {    
        EffectsSwitch();
        GlowSwitch();
    }

    public void EffectsSwitch()
    {
        mapBackground_obj.active = EFFECTS_BACKGROUND;
        mapParticles_obj.active = EFFECTS_PARTICLES;
        mapEnvironment_obj.active = EFFECTS_ENVIRONMENT;
        
        ((mainCamera_obj.GetComponent("BloomOptimized")) as MonoBehaviour).enabled = EFFECTS_BLOOM;
    }

    public void GlowSwitch()
    {
        foreach(GameObject obj in objWithGlow)
        {
            obj.active = EFFECTS_GLOW;
        }
    }
    
}
