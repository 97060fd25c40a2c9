/*
 * Animates a UITexture's material lighting values (main, specular and emission colors plus
 * shininess) from their current values toward given targets. Awake caches the material. Begin
 * reads the start values from that material and stores the targets. OnUpdate then writes the
 * interpolated values back for each tween factor. Begin therefore relies on the material already
 * being cached when it reads from it.
 */
using UnityEngine;

/// <summary>
/// Tween the material's main, specular and emissive colors and shininess.
/// </summary>

public class TweenVertexLit : UITweener
{
	[HideInInspector]
	public Material material;

	public Color mainColorStart;
	public Color specColorStart;
	public Color emissiveColorStart;
	public float shininessStart;
	public Color mainColorEnd;
	public Color specColorEnd;
	public Color emissiveColorEnd;
	public float shininessEnd;
	
	void Awake() { 
		material = gameObject.GetComponent<UITexture>().material;
		} 

	protected override void OnUpdate (float factor, bool isFinished)
	{
			material.SetColor("_Color", Color.Lerp(mainColorStart, mainColorEnd, factor));
			material.SetColor("_SpecColor", Color.Lerp(specColorStart, specColorEnd, factor));
			material.SetColor("_Emission", Color.Lerp(emissiveColorStart, emissiveColorEnd, factor));
			// Shininess is clamped to 0.1–1 after interpolating; e.g. start 0, end 0.5 at factor
			// 0.1 gives 0.05, which is written as 0.1.
			material.SetFloat("_Shininess", Mathf.Clamp(Mathf.Lerp(shininessStart, shininessEnd, factor), .1f, 1));
	}

	/// <summary>
	/// Start the tweening operation.
	/// </summary>

	static public TweenVertexLit Begin (GameObject go, float duration, Color main, Color spec, Color emis, float shini)
	{
		TweenVertexLit comp = UITweener.Begin<TweenVertexLit>(go, duration);
		comp.mainColorStart = comp.material.GetColor("_Color");
		comp.specColorStart = comp.material.GetColor("_SpecColor");
		comp.emissiveColorStart = comp.material.GetColor("_Emission");
		comp.shininessStart = comp.material.GetFloat("_Shininess");
		
		comp.mainColorEnd = main;
		comp.specColorEnd = spec;
		comp.emissiveColorEnd = emis;
		comp.shininessEnd = shini;

		// A zero or negative duration applies the end values at once and disables the tween so it
		// does no further updates.
		if (duration <= 0f)
		{
			comp.Sample(1f, true);
			comp.enabled = false;
		}
		return comp;
	}
}
