/*
 * Fades a UITexture material's emission color from its current value to a target. Awake caches the
 * material, Begin reads the start color from it, and OnUpdate writes the blended color for each
 * factor.
 */
using UnityEngine;

/// <summary>
/// Tween the material's emissive color.
/// </summary>

public class TweenVertexLitEmissive : UITweener
{
	[HideInInspector]
	public Material material;

	public Color emissiveColorStart;
	public Color emissiveColorEnd;
	
	void Awake() { 
		material = gameObject.GetComponent<UITexture>().material;
		} 

	protected override void OnUpdate (float factor, bool isFinished)
	{
			material.SetColor("_Emission", Color.Lerp(emissiveColorStart, emissiveColorEnd, factor));
	}

	/// <summary>
	/// Start the tweening operation.
	/// </summary>

	static public TweenVertexLitEmissive Begin (GameObject go, float duration, Color emis)
	{
		TweenVertexLitEmissive comp = UITweener.Begin<TweenVertexLitEmissive>(go, duration);
		comp.emissiveColorStart = comp.material.GetColor("_Emission");
		
		comp.emissiveColorEnd = emis;

		// With no positive duration the target color is applied at once and the tween is disabled.
		if (duration <= 0f)
		{
			comp.Sample(1f, true);
			comp.enabled = false;
		}
		return comp;
	}
}
