using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// The scripts' parts that the game's flow does not cover, each on objects of its own.
public class ScriptTests
{
	public ScriptTests() { Engine.Reset(); }

	static void Run(float seconds){
		for (float end = Time.time + seconds; Time.time < end - 0.001f; ) {
			Engine.Frame(1 / 60f);
		}
	}

	[Fact]
	public void SimpleShakeMovesTheTransformWhileItLastsThenPutsItBack(){
		Transform camera = new GameObject("camera").AddComponent<ShakeControl>().transform;
		ShakeControl.Shake(new SimpleShake(0.5f, 0.2f));
		Run(0.1f);
		Assert.NotEqual(Vector3.zero, camera.localPosition);
		Assert.True(Vector3.Distance(Vector3.zero, camera.localPosition) <= 0.5f);
		Run(0.15f);
		Assert.Equal(Vector3.zero, camera.localPosition);
	}
}
