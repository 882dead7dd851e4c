// Stand-in for the Unity engine (UnityEngine): textures (blank placeholders with a name and a size),
// sound sources that keep their state, animations that play for their clip's length, and the data
// files that Resources.Load reads from the Resources folder beside the program.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public class Texture : Object
	{
		public int width, height;
		public Texture(string name, int width, int height) { this.name = name; this.width = width; this.height = height; }
	}

	public class AudioClip : Object
	{
		public AudioClip(string name) { this.name = name; }
	}

	public class AudioSource : Component
	{
		public AudioClip clip;
		public float volume = 1;
		public bool loop;
		public bool isPlaying;
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}

	public class Material : Object
	{
		public Texture mainTexture;
	}

	public class Renderer : Component
	{
		public Material material = new Material();

		internal override Component copyFor(GameObject clone)
		{
			Renderer r = (Renderer)base.copyFor(clone);
			r.material = new Material { mainTexture = material.mainTexture };
			return r;
		}
	}

	/// <summary>Clips by name with their lengths; one plays at a time, and queued ones follow it.</summary>
	public class Animation : Component
	{
		internal Dictionary<string, float> clips = new Dictionary<string, float>();
		List<string> queue = new List<string>();
		public string playing;
		float left;

		public void AddClip(string name, float length) { clips[name] = length; }
		public bool isPlaying { get { return playing != null; } }

		public void Play(string name)
		{
			queue.Clear();
			playing = name;
			left = clips[name];
		}

		public void CrossFade(string name, float fadeLength) { Play(name); }

		public void CrossFadeQueued(string name)
		{
			if (playing == null) Play(name);
			else queue.Add(name);
		}

		internal void advance(float dt)
		{
			if (playing == null) return;
			left -= dt;
			if (left > 0) return;
			playing = null;
			if (queue.Count > 0)
			{
				string next = queue[0];
				queue.RemoveAt(0);
				playing = next;
				left = clips[next];
			}
		}

		internal override Component copyFor(GameObject clone)
		{
			Animation a = (Animation)base.copyFor(clone);
			a.queue = new List<string>();
			return a;
		}
	}

	public class TextAsset : Object
	{
		public string text;
	}

	public static class Resources
	{
		/// <summary>A text file Resources/name.txt beside the program, or null.</summary>
		public static Object Load(string path)
		{
			string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".txt");
			if (!File.Exists(file)) return null;
			return new TextAsset { name = path, text = File.ReadAllText(file) };
		}
	}

	public class GUISkin : Object
	{
	}
}
