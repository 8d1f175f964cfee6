using System;
using System.IO;
using UnityEngine;
using Xunit;

// The engine stand-in's state is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Input lines aimed at world points, and what a run prints (the sounds among it).
/// </summary>
static class Play
{
	public static string ClickAt(Vector3 world)
	{
		Camera c = Camera.main;
		float cy = c.orthographicSize * 2, cx = cy * Screen.width / Screen.height;
		Vector3 eye = c.transform.position;
		return "click " + (int)((world.x - eye.x) / cx * Screen.width + Screen.width / 2) + " " + (int)((world.y - eye.y) / cy * Screen.height + Screen.height / 2);
	}

	public static string Printed(Action action)
	{
		TextWriter old = Console.Out;
		var printed = new StringWriter();
		Console.SetOut(printed);
		try
		{
			action();
		}
		finally
		{
			Console.SetOut(old);
		}
		return printed.ToString();
	}
}
