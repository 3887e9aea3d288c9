using System;
using System.IO;
using System.Runtime.CompilerServices;
using UnityEngine;
using Xunit;

// The tests share the engine's static state, so they run one at a time.
[assembly: CollectionBehavior (DisableTestParallelization = true)]

/// <summary>
/// Keeps the tests' saves in a folder of their own, emptied by Clear, and works out a step's result.
/// </summary>
static class Saves
{
	[ModuleInitializer]
	internal static void UseOwnFolder ()
	{
		Environment.SetEnvironmentVariable ("PERSISTENT_DATA_PATH", Path.Combine (Path.GetTempPath (), "game-tests-" + Environment.ProcessId));
	}

	public static void Clear ()
	{
		foreach (string file in Directory.GetFiles (Application.persistentDataPath))
			File.Delete (file);
	}

	public static int Apply (int value, Step.Operation operation, int operand)
	{
		switch (operation) {
		case Step.Operation.summation:
			return value + operand;
		case Step.Operation.substraction:
			return value - operand;
		case Step.Operation.multiply:
			return value * operand;
		default:
			return value / operand;
		}
	}
}
