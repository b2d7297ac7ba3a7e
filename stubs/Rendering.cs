// Stand-in for Unity's camera, sprites, particles, audio, UI text and events (UnityEngine): the renderer and
// the speakers are replaced by printed lines, and the camera can list what it sees.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float orthographicSize = 5;

		public static Camera main => PlayerLoop.Found<Camera>().FirstOrDefault();

		float PixelsPerUnit => Screen.height / 2f / orthographicSize;

		public Ray ScreenPointToRay(Vector3 pixel) => new Ray(
			transform.position + transform.rotation * new Vector3(pixel.x - Screen.width / 2f, pixel.y - Screen.height / 2f) / PixelsPerUnit,
			transform.forward);

		public Vector3 WorldToScreenPoint(Vector3 point)
		{
			var local = Quaternion.Inverse(transform.rotation) * (point - transform.position);
			return new Vector3(local.x * PixelsPerUnit + Screen.width / 2f, local.y * PixelsPerUnit + Screen.height / 2f, local.z);
		}

		/// <summary>Each active sprite and text on screen that faces the camera, with its pixel position, top row first.</summary>
		public IEnumerable<string> Look()
		{
			var seen = PlayerLoop.Found<SpriteRenderer>().Where(s => s.sprite != null).Select(s => (s.transform, "sprite " + s.sprite.name))
				.Concat(PlayerLoop.Found<UI.Graphic>().Where(g => g.Visible).Select(g => (g.transform, $"text \"{g.Plain}\"")))
				.Where(s => Vector3.Dot(s.transform.forward, transform.forward) > 0.01f)
				.Select(s => (at: WorldToScreenPoint(s.transform.position), s.Item2))
				.Where(s => s.at.z > 0 && s.at.x >= 0 && s.at.x <= Screen.width && s.at.y >= 0 && s.at.y <= Screen.height);
			return seen.OrderByDescending(s => MathF.Round(s.at.y)).ThenBy(s => s.at.x).Select(s => FormattableString.Invariant($"{s.at.x:0} {s.at.y:0} {s.Item2}"));
		}
	}

	public class Sprite : Object
	{
		/// <summary>A blank placeholder picture known by its name.</summary>
		public Sprite(string name) { this.name = name; }
	}

	public class SpriteRenderer : Component
	{
		[SerializeField] Sprite shown;
		public Sprite sprite
		{
			get => shown;
			set
			{
				if (shown == value) return;
				shown = value;
				if (gameObject.activeInHierarchy) PlayerLoop.Show($"{name} sprite {value?.name}");
			}
		}
	}

	public class ParticleSystem : Component
	{
		public void Play() => PlayerLoop.Show($"{name} effect plays");
	}

	public class AudioClip : Object
	{
		/// <summary>A silent placeholder sound known by its name.</summary>
		public AudioClip(string name) { this.name = name; }
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1;
		public bool loop;
		public void Play() => PlayerLoop.Show($"sound {clip?.name}{(loop ? " (loop)" : "")}");
		public void Pause() => PlayerLoop.Show($"sound {clip?.name} paused");
	}
}

namespace UnityEngine.UI
{
	/// <summary>What the text components share: the text, shown in a printed line when it changes.</summary>
	public class Graphic : Behaviour
	{
		[SerializeField] string value = "";
		public string text
		{
			get => value;
			set
			{
				if (this.value == value) return;
				this.value = value;
				if (gameObject.activeInHierarchy && enabled) PlayerLoop.Show($"{name} text \"{Plain}\"");
			}
		}
		internal string Plain => Regex.Replace(value, "<.*?>", "");
		internal virtual bool Visible => enabled && value != "";
		internal override void Toggled()
		{
			if (gameObject.activeInHierarchy) PlayerLoop.Show(enabled ? $"{name} text shown \"{Plain}\"" : $"{name} text hidden");
		}
	}

	public class Text : Graphic { }
}

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	public class UnityEvent
	{
		UnityAction calls;
		public void AddListener(UnityAction call) => calls += call;
		public void Invoke() => calls?.Invoke();
	}
}

namespace UnityEngine.Audio
{
	/// <summary>Only the namespace is used; mixing is not stood in for.</summary>
	public class AudioMixerGroup : Object { }
}
