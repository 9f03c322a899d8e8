// Stand-ins for Unity's plain holders: renderers, materials, camera, particles, trails, animator, audio, sprites.
using System.Collections.Generic;

namespace UnityEngine
{
	public class MissingReferenceException : System.Exception { public MissingReferenceException(string message) : base(message) { } }
	public class Texture : Object { }
	public class Sprite : Object { }

	public class Material : Object
	{
		readonly Dictionary<string, object> props = new Dictionary<string, object>();
		public Material(string name = "Material") { this.name = name; }
		public Material(Material source) { name = source.name; CopyPropertiesFromMaterial(source); }
		public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
		public Color GetColor(string n) => props.TryGetValue(n, out object v) ? (Color)v : Color.white;
		public void SetColor(string n, Color c) => props[n] = c;
		public void SetTexture(string n, Texture t) => props[n] = t;
		public Vector2 GetTextureOffset(string n) => props.TryGetValue(n + "_ST", out object v) ? (Vector2)v : Vector2.zero;
		public void SetTextureOffset(string n, Vector2 offset) => props[n + "_ST"] = offset;
		public void CopyPropertiesFromMaterial(Material m)
		{
			props.Clear();
			foreach (KeyValuePair<string, object> p in m.props) props[p.Key] = p.Value;
		}
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		Material[] shared = new Material[1];
		bool instanced;
		public Material sharedMaterial { get => shared[0]; set => shared[0] = value; }
		public Material[] sharedMaterials { get => (Material[])shared.Clone(); set { shared = (Material[])value.Clone(); } }
		/// <summary>The renderer's own copies of its materials, made on first use, as in Unity.</summary>
		public Material[] materials
		{
			get
			{
				if (!instanced)
				{
					for (int i = 0; i < shared.Length; i++)
						if (shared[i] != null) shared[i] = new Material(shared[i]) { name = shared[i].name + " (Instance)" };
					instanced = true;
				}
				return (Material[])shared.Clone();
			}
			set { shared = (Material[])value.Clone(); instanced = true; }
		}
		public Material material { get => materials[0]; set => materials = new[] { value }; }
	}

	public class MeshRenderer : Renderer { }
	public class ParticleSystemRenderer : Renderer { }

	public class TrailRenderer : Renderer
	{
		public Color startColor = Color.white;
	}

	public class Camera : Behaviour
	{
		public float fieldOfView = 60f;
	}

	public class ParticleSystem : Component
	{
		Color startColor = Color.white;
		float rateOverDistance;
		Vector3 shapeScale = Vector3.one;
		public bool isPlaying { get; private set; }
		/// <summary>Throws on a destroyed system, as Unity's native call does.</summary>
		public void Play() => isPlaying = destroyed ? throw new MissingReferenceException("The object of type 'ParticleSystem' has been destroyed but you are still trying to access it.") : true;
		public void Stop() => isPlaying = false;
		public MainModule main => new MainModule(this);
		public EmissionModule emission => new EmissionModule(this);
		public ShapeModule shape => new ShapeModule(this);

		public struct MainModule
		{
			readonly ParticleSystem ps;
			internal MainModule(ParticleSystem ps) { this.ps = ps; }
			public Color startColor { get => ps.startColor; set => ps.startColor = value; }
		}
		public struct EmissionModule
		{
			readonly ParticleSystem ps;
			internal EmissionModule(ParticleSystem ps) { this.ps = ps; }
			public float rateOverDistance { get => ps.rateOverDistance; set => ps.rateOverDistance = value; }
		}
		public struct ShapeModule
		{
			readonly ParticleSystem ps;
			internal ShapeModule(ParticleSystem ps) { this.ps = ps; }
			public Vector3 scale { get => ps.shapeScale; set => ps.shapeScale = value; }
		}
	}

	public class AnimatorControllerParameter { public string name; }

	public class Animator : Behaviour
	{
		readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
		/// <summary>The controller's bool parameters, as the scene gives them.</summary>
		public void AddParameters(params string[] names) { foreach (string n in names) bools[n] = false; }
		public AnimatorControllerParameter[] parameters
		{
			get
			{
				List<AnimatorControllerParameter> list = new List<AnimatorControllerParameter>();
				foreach (string n in bools.Keys) list.Add(new AnimatorControllerParameter { name = n });
				return list.ToArray();
			}
		}
		public bool GetBool(string n) => bools.TryGetValue(n, out bool v) && v;
		public void SetBool(string n, bool value)
		{
			if (bools.ContainsKey(n)) bools[n] = value;
			else Debug.Log("Parameter '" + n + "' does not exist.");
		}
	}

	public class AnimationCurve { }

	public class AudioClip : Object { public float length = 1f; }

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float time, volume = 1f;
		public bool mute;
		public bool isPlaying { get; private set; }
		public void Play() => isPlaying = true;
		public void Stop() => isPlaying = false;
	}
}
