// Plain stand-in for the Unity engine, written for this project: Animator, Animation, audio, particles, TextMesh, textures, Camera, LayerMask and attributes.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Animator : Behaviour
	{
		Dictionary<string, int> ints = new Dictionary<string, int>();

		internal override void Cloned() { ints = new Dictionary<string, int>(ints); }

		public void SetInteger(string name, int value) => ints[name] = value;
		public int GetInteger(string name) => ints.TryGetValue(name, out int v) ? v : 0;
	}

	public enum WrapMode { Default = 0, Loop = 2 }

	public class AnimationClip : Object
	{
		public WrapMode wrapMode { get; set; }
	}

	// Keeps which clip plays; a clip plays until Stop or another Play.
	public class Animation : Behaviour
	{
		List<AnimationClip> clips = new List<AnimationClip>();
		string playing;

		public AnimationClip clip { get; set; }

		public void AddClip(AnimationClip clip, string newName)
		{
			clips.Add(clip.name == newName ? clip : new AnimationClip { name = newName, wrapMode = clip.wrapMode });
		}

		public AnimationClip GetClip(string name) => clips.Find(c => c.name == name);

		public bool Play(string animation)
		{
			if (GetClip(animation) == null) return false;
			playing = animation;
			return true;
		}

		public void Stop() => playing = null;
		public bool IsPlaying(string name) => playing != null && playing == name;
	}

	public class AudioSource : Behaviour
	{
		/// <summary>
		/// Play and Stop do nothing here; in Unity they start and stop the sound.
		/// </summary>
		public void Play() { }
		public void Stop() { }
	}

	public class ParticleSystem : Component
	{
		/// <summary>
		/// Does nothing here, whereas Unity's ParticleSystem starts and stops emitting.
		/// </summary>
		public void Play() { }
		public void Stop() { }
	}

	public class ParticleEmitter : Component { }

	public class TextMesh : Component
	{
		public string text { get; set; } = "";
	}

	public class Texture : Object { }

	public class Texture2D : Texture { }

	public class Camera : Behaviour
	{
		public float fieldOfView { get; set; } = 60;
		public int cullingMask { get; set; } = -1;
	}

	public struct LayerMask
	{
		static readonly Dictionary<string, int> layers = new Dictionary<string, int> { { "Default", 0 } };

		// Unknown names get the next free user layer (8 on).
		public static int NameToLayer(string layerName)
		{
			// Unity returns -1 for a name with no layer, while this stub makes one up.
			if (!layers.TryGetValue(layerName, out int i)) layers[layerName] = i = layers.Count + 7;
			return i;
		}
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class AddComponentMenu : Attribute
	{
		public AddComponentMenu(string menuName) { }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class RangeAttribute : Attribute
	{
		public RangeAttribute(float min, float max) { }
	}
}
