using System;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts the host anew, with Level1 of the example in the build's scene list, and ends
// with no exception thrown by a script (the engine would log it and go on).
public abstract class Scene : IDisposable {
	protected Scene () {
		Host.Clear();
		Example.objects.Clear();
		Application.levels.AddRange(new[] { "Level1", "Level2", "Credits" });
		Application.builders["Level1"] = Example.BuildLevel1;
	}

	public void Dispose () {
		Assert.Empty(Host.errors);
	}
}
