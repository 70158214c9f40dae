/*
 * Provides debug toggles for visual effects. Each public method flips one static flag on
 * VisualEffects and then asks the VisualEffects found on LevelLogic to apply it; glow uses its own
 * switch.
 */
using UnityEngine;

public class NDebug : MonoBehaviour {

	private VisualEffects vEffects;

	private GameObject debugWindow;

	void Awake () {
		// Requires an object named LevelLogic that carries a VisualEffects component to exist when
		// this object wakes.
		vEffects = GameObject.Find ("LevelLogic").GetComponent<VisualEffects> ();
}
	
	public void MapParticles () {
		VisualEffects.EFFECTS_PARTICLES = !VisualEffects.EFFECTS_PARTICLES;
		vEffects.EffectsSwitch ();
	}

	public void MapBackground () {
		VisualEffects.EFFECTS_BACKGROUND = !VisualEffects.EFFECTS_BACKGROUND;
		vEffects.EffectsSwitch ();
	}

	public void Environment () {
		VisualEffects.EFFECTS_ENVIRONMENT = !VisualEffects.EFFECTS_ENVIRONMENT;
		vEffects.EffectsSwitch ();
	}

	public void Bloom () {
		VisualEffects.EFFECTS_BLOOM = !VisualEffects.EFFECTS_BLOOM;
		vEffects.EffectsSwitch ();
	}

	public void Glow () {
		VisualEffects.EFFECTS_GLOW = !VisualEffects.EFFECTS_GLOW;
		vEffects.GlowSwitch ();
	}

	public void Hide () {
		Destroy (gameObject);
	}

}
