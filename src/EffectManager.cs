/*
 * Spawns particle-effect prefabs either under a target object or at a world position, and
 * schedules each copy for destruction when its effect ends. The public play methods instantiate
 * the copy, name it after the prefab and pass it to SetAndPlay, which reads the ParticleSystem
 * duration and returns it. Copies keep the prefab's name so IsEffectPlaying can find them later in
 * the target's hierarchy. The last copy and its ParticleSystem are held in static fields that each
 * call overwrites.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public static class EffectManager
{
	private static ParticleSystem currentEffect;
	private static GameObject currentEffectGO = null;
	
	public static float PlayEffect(GameObject effectPrefab, GameObject target, float time = 0.0f,  bool loop = false)
    {
        currentEffectGO = Component.Instantiate(effectPrefab) as GameObject;
		currentEffectGO.name = effectPrefab.name;
        currentEffectGO.transform.parent = target.transform;
        // The prefab's own position becomes the offset from the target, so where the prefab sits
        // in its asset acts as the attach point.
        currentEffectGO.transform.localPosition = effectPrefab.transform.position;
        currentEffectGO.transform.localRotation = effectPrefab.transform.localRotation;
        
        return SetAndPlay(currentEffectGO, time, loop);
    }
	
	public static float PlayUnparentedEffect(GameObject effectPrefab, GameObject target)
    {
        currentEffectGO = GameObject.Instantiate(effectPrefab, target.transform.position, target.transform.rotation) as GameObject;
		// Adds the prefab's position as an offset on top of the target's world position.
		currentEffectGO.transform.position += effectPrefab.transform.position;
		currentEffectGO.name = effectPrefab.name;
        return SetAndPlay(currentEffectGO);
    }
	public static float PlayUnparentedEffect(GameObject effectPrefab, Vector3 pos)
    {
        currentEffectGO = GameObject.Instantiate(effectPrefab, pos, effectPrefab.transform.rotation) as GameObject;
		currentEffectGO.transform.position += effectPrefab.transform.position;
		currentEffectGO.name = effectPrefab.name;
        return SetAndPlay(currentEffectGO);
    }
	
    private static float SetAndPlay(GameObject currentEffectGO, float time = 0.0f, bool loop = false)
    {
        currentEffect = currentEffectGO.GetComponent<ParticleSystem>();
        if(currentEffect != null)
        {
            // Looping effects are not destroyed here. Otherwise a nonzero time replaces the
            // particle duration as the lifetime.
            if(!loop) {                
                if(time != 0.0f)
                {
                    GameObject.Destroy(currentEffectGO, time);
                }
    			else
    			{
                GameObject.Destroy(currentEffectGO, currentEffect.duration);
            }            
            }
            return currentEffect.duration;
        }
        // Zero when the prefab has no ParticleSystem; such copies are not scheduled for
        // destruction.
        return 0.0f;
    }
	private static float SetAndPlay(GameObject currentEffectGO, GameObject parentGO)
    {
        currentEffect = currentEffectGO.GetComponent<ParticleSystem>();
        if(currentEffect != null)
        {
            GameObject.Destroy(currentEffectGO, currentEffect.duration);
            GameObject.Destroy(parentGO, currentEffect.duration);
			
            return currentEffect.duration;
        }
        return 0.0f;
    }
	
	/// <summary>
	/// Depth-first search of the target and all its descendants, using an explicit stack, for an
	/// object whose name equals the prefab's name. Returns true at the first match.
	/// </summary>
	public static bool IsEffectPlaying(GameObject prefab, GameObject target)
    {

		Stack<Transform> stack = new Stack<Transform>();
		stack.Push(target.transform);
		
    	while (stack.Count != 0)
		{
			Transform cur = stack.Pop();
			
			if(prefab.name == cur.gameObject.name)
			{
				return true;
			}
			
			foreach (Transform child in cur)
			{
				stack.Push(child);
			}
		}
        return false;
    }
}
