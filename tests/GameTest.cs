using System;
using System.IO;
using System.Linq;
using System.Reflection;
using StandIn;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts a fresh launch: the game's static fields back at their first values, an empty
/// world and its own prefs file.
/// </summary>
public abstract class GameTest : IDisposable
{
	protected readonly string prefsPath = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid().ToString("N") + ".json");

	protected GameTest()
	{
		ResetStatics();
		Host.Reset(prefsPath);
	}

	/// <summary>A script that threw during the test fails it, as an error in Unity's console would show.</summary>
	public void Dispose()
	{
		string[] errors = Host.Errors.ToArray();
		Host.Reset();
		File.Delete(prefsPath);
		Assert.Empty(errors);
	}

	/// <summary>Every static of the game back to its initial value: cleared, then its static initializer run again.</summary>
	static unsafe void ResetStatics()
	{
		foreach (Type type in typeof(Player).Assembly.GetTypes().Where(t => !t.IsGenericTypeDefinition))
		{
			foreach (FieldInfo f in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
				if (!f.IsLiteral && !f.IsInitOnly) f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
			if (type.TypeInitializer != null) ((delegate*<void>)type.TypeInitializer.MethodHandle.GetFunctionPointer())();
		}
	}

	/// <summary>A launch after this one: prefs are saved as on quit, the world is emptied and prefs are read back.</summary>
	protected void Relaunch()
	{
		PlayerPrefs.Save();
		ResetStatics();
		Host.Reset(prefsPath);
	}
}
