using System;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts on a fresh engine: no objects, time at zero, prefs in memory.</summary>
public abstract class EngineTest : IDisposable
{
	protected EngineTest()
	{
		Engine.Reset();
		PlayerPrefs.Path = null;
		PlayerPrefs.DeleteAll();
	}

	public virtual void Dispose() => Engine.Reset();

	/// <summary>Runs frames until the condition holds, failing after the given number.</summary>
	protected static void RunUntil(Func<bool> condition, int maxFrames = 600)
	{
		for (int i = 0; i < maxFrames && !condition(); i++) Engine.Frame();
		Assert.True(condition(), "condition not reached in " + maxFrames + " frames");
	}
}
