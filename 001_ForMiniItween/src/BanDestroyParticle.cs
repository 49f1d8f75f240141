/*
 * Stops an object's effects in two stages after CustomDestroy attaches this component.
 * particleTime seconds after Start, the child particle systems stop emitting and the objects
 * holding trail renderers are destroyed. lifeTime seconds after Start, the whole object is
 * destroyed.
 */
using UnityEngine;

public class BanDestroyParticle : MonoBehaviour
{
	[System.NonSerialized]
	public float particleTime;

	[System.NonSerialized]
	public float lifeTime;

	private ParticleSystem[] particleSystems;

	public static void CustomDestroy(GameObject go, float particleTime, float lifeTime)
	{
		BanDestroyParticle banDestroyParticle = go.AddComponent<BanDestroyParticle>();
		banDestroyParticle.particleTime = particleTime;
		banDestroyParticle.lifeTime = lifeTime;
	}

	private void Start()
	{
		particleSystems = GetComponentsInChildren<ParticleSystem>();
		Invoke("Func1", particleTime);
		// If lifeTime is shorter than particleTime, the object is gone before Func1 runs.
		Invoke("Func2", lifeTime);
	}

	private void Func1()
	{
		ParticleSystem[] array = particleSystems;
		foreach (ParticleSystem particleSystem in array)
		{
			particleSystem.enableEmission = false;
		}
		TrailRenderer[] componentsInChildren = GetComponentsInChildren<TrailRenderer>();
		foreach (TrailRenderer trailRenderer in componentsInChildren)
		{
			Object.Destroy(trailRenderer.gameObject);
		}
	}

	private void Func2()
	{
		Object.Destroy(base.gameObject);
	}
}
