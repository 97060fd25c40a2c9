/*
 * Animates a UITexture's material main color, specular color and shininess, but not emission,
 * toward given targets. Awake caches the material, and Begin reads the current values from it as
 * start points and stores the targets. OnUpdate writes the interpolated values for each factor.
 */
using UnityEngine;

/// <summary>
/// Tween the material's main and specular colors and shininess.
/// </summary>

public class TweenVertexLitColor : UITweener
{
	[HideInInspector]
	public Material material;

	public Color mainColorStart;
	public Color specColorStart;
	public float shininessStart;
	public Color mainColorEnd;
	public Color specColorEnd;
	public float shininessEnd;
	
	void Awake() { 
		material = gameObject.GetComponent<UITexture>().material;
		} 

	protected override void OnUpdate (float factor, bool isFinished)
	{
			material.SetColor("_Color", Color.Lerp(mainColorStart, mainColorEnd, factor));
			material.SetColor("_SpecColor", Color.Lerp(specColorStart, specColorEnd, factor));
			// Interpolated shininess is kept within 0.1 to 1; e.g. from 0.5 toward 2, factor 0.5
			// gives 1.25, which is written as 1.
			material.SetFloat("_Shininess", Mathf.Clamp(Mathf.Lerp(shininessStart, shininessEnd, factor), .1f, 1));
	}

	/// <summary>
	/// Start the tweening operation.
	/// </summary>

	static public TweenVertexLitColor Begin (GameObject go, float duration, Color main, Color spec, float shini)
	{
		TweenVertexLitColor comp = UITweener.Begin<TweenVertexLitColor>(go, duration);
		comp.mainColorStart = comp.material.GetColor("_Color");
		comp.specColorStart = comp.material.GetColor("_SpecColor");
		comp.shininessStart = comp.material.GetFloat("_Shininess");
		
		comp.mainColorEnd = main;
		comp.specColorEnd = spec;
		comp.shininessEnd = shini;

		// A non-positive duration samples the end values immediately and disables the component.
		if (duration <= 0f)
		{
			comp.Sample(1f, true);
			comp.enabled = false;
		}
		return comp;
	}
}
