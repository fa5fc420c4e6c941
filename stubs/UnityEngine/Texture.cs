// Stands in for Unity's texture, shader and material assets: empty placeholders that keep what code sets.
namespace UnityEngine
{
	public class Texture : Object { }

	public class Texture2D : Texture
	{
		public Texture2D() { }
		public Texture2D(int width, int height) { }

		public bool LoadImage(byte[] data) { return data != null && data.Length > 0; }
	}

	public class Shader : Object { }

	public class Material : Object
	{
		[SerializeField] Shader m_Shader;
		[SerializeField] Color m_Color = Color.white;
		[SerializeField] Texture m_MainTex;

		public Material(Shader shader) { m_Shader = shader; }

		public Shader shader { get { return m_Shader; } set { m_Shader = value; } }
		public Color color { get { return m_Color; } set { m_Color = value; } }
		public Texture mainTexture { get { return m_MainTex; } set { m_MainTex = value; } }
	}
}
