// Stand-in for Unity's rendering components and assets: plain data holders, nothing is drawn.
namespace UnityEngine
{
    public class Material : Object
    {
        public Color color = new Color(1, 1, 1);
        public Vector2 mainTextureScale = new Vector2(1, 1);
    }

    public class Mesh : Object
    {
    }

    public class Font : Object
    {
    }

    public class Sprite : Object
    {
    }

    public class MeshFilter : Component
    {
        public Mesh mesh;
    }

    public class MeshRenderer : Component
    {
        /// <summary>
        /// Reading material here returns the assigned object itself, unlike Unity, where the getter
        /// gives the renderer its own copy.
        /// </summary>
        public Material material;
        public bool enabled = true;
    }

    public class TextMesh : Component
    {
        public string text = "";
    }

    public class ParticleSystem : Component
    {
        public Color startColor = new Color(1, 1, 1);
    }

    public class Camera : Component
    {
        public float fieldOfView = 60f;
        public Rect rect = new Rect(0, 0, 1, 1);
    }

    /// <summary>
    /// Has no alpha, interactable or blocksRaycasts here, unlike Unity's CanvasGroup.
    /// </summary>
    public class CanvasGroup : Component
    {
    }
}
