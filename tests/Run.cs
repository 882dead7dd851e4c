using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Drives the start's scenes through the engine stand-in, as a player would.</summary>
static class Run
{
	/// <summary>A fresh run in the named scene, after its first frame, with the random numbers seeded.</summary>
	public static void scene(string name, int seed = 1)
	{
		Scenes.start();
		Random.seed = seed;
		Engine.loadScene(name);
		Engine.frame();
	}

	/// <summary>The Game scene, past its start screen when play is set.</summary>
	public static GameControl game(bool play = true, int seed = 1)
	{
		scene("Game", seed);
		if (play) Assert.True(Engine.clickButton("start"));
		return GameControl.SP;
	}

	/// <summary>Removes the spawned rows and spawns no more, so that nothing but what a test puts
	/// there stands near the player.</summary>
	public static void clearRows()
	{
		foreach (JumpBox box in Engine.findAll<JumpBox>()) Object.Destroy(box.gameObject);
		set(GameControl.SP, "platformsSpawnedUpTo", 1e6f);
		Engine.frame();
	}

	/// <summary>A clone of a prefab, as GameControl makes them.</summary>
	public static Transform spawn(Transform prefab, Vector3 at)
	{
		Transform t = (Transform)Object.Instantiate(prefab, at, prefab.rotation);
		t.GetComponent<JumpBox>().player = player;
		return t;
	}

	public static Transform player { get { return GameControl.SP.player; } }

	public static T get<T>(object o, string field)
	{
		return (T)o.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).GetValue(o);
	}

	public static void set(object o, string field, object value)
	{
		o.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).SetValue(o, value);
	}

	public static List<GUI.Drawn> drawn(string name)
	{
		return GUI.screen.FindAll(d => d.name == name);
	}

	public static bool shows(string name) { return drawn(name).Count > 0; }

	/// <summary>The scene, after up to the given seconds, once it differs from the current one.</summary>
	public static string nextScene(float seconds)
	{
		string now = Engine.sceneName;
		for (int i = 0; i < seconds * 30 && Engine.sceneName == now; i++) Engine.frame();
		return Engine.sceneName;
	}

	/// <summary>No script failed.</summary>
	public static void clean()
	{
		Assert.DoesNotContain(Engine.log, l => l.StartsWith("Error"));
	}
}

/// <summary>Tilts the device toward the platform the player can reach, as a player would.</summary>
static class Bot
{
	public static void steer()
	{
		Transform p = Run.player;
		if (p == null) return;
		bool rising = p.rigidbody.velocity.y > 0;
		float best = float.MinValue, z = p.position.z;
		foreach (JumpBox box in Engine.findAll<JumpBox>())
		{
			float y = box.transform.position.y;
			if (box.tag == "Untagged" || box.tag == "moving" || box.tag == "spring")
			{
				if (y < p.position.y + (rising ? 5 : -0.5f) && y > best)
				{
					best = y;
					z = box.transform.position.z;
				}
			}
		}
		Input.acceleration = new Vector3(0, Mathf.Max(-1, Mathf.Min(1, (z - p.position.z) / 2)), 0);
	}

	public static void play(float seconds)
	{
		for (int i = 0; i < seconds * 30; i++)
		{
			steer();
			Engine.frame();
		}
	}
}
