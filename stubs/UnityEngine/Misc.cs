// Stand-in for Unity's small scene components: Light, Renderer with its Material, Camera, Animation.
namespace UnityEngine
{
	public class Light : Behaviour
	{
		public float intensity = 1f;
	}

	public class Material : Object
	{
		public Color color = Color.white;

		internal Material()
		{
		}
	}

	public class Renderer : Component
	{
		private Material _material;
		private int _materialOwner;

		// As in Unity, each renderer gets its own material instance the first time it asks for it.
		public Material material
		{
			get
			{
				if (_material == null || _materialOwner != GetInstanceID())
				{
					Material instance = new Material();
					if (_material != null)
					{
						instance.name = _material.name + " (Instance)";
						instance.color = _material.color;
					}
					material = instance;
				}
				return _material;
			}
			set
			{
				_material = value;
				_materialOwner = GetInstanceID();
			}
		}
	}

	public class Camera : Behaviour
	{
	}

	public class Animation : Behaviour
	{
		public bool Play()
		{
			return true;
		}
	}
}
