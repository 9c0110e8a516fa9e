// Stand-in for the Unity engine, so the game's scripts run here: renderers, audio, cameras and
// canvases. Nothing is drawn or played; the values are kept for the scripts to read back.
namespace UnityEngine
{
    public class Renderer : Component
    {
        public int sortingOrder { get; set; }
        public Material material { get; set; }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
    }

    public class LineRenderer : Renderer
    {
        Vector3[] points = new Vector3[2];

        public float startWidth { get; set; }
        public float endWidth { get; set; }
        public Color startColor { get; set; } = Color.white;
        public Color endColor { get; set; } = Color.white;
        public bool useWorldSpace { get; set; } = true;

        public int positionCount
        {
            get => points.Length;
            set => System.Array.Resize(ref points, value);
        }

        public void SetPositions(Vector3[] positions)
        {
            for (int i = 0; i < positions.Length && i < points.Length; i++) points[i] = positions[i];
        }

        public Vector3 GetPosition(int index) => points[index];
    }

    public class AudioSource : Behaviour
    {
        public void PlayOneShot(AudioClip clip, float volumeScale) => World.lastOneShot = (clip, volumeScale);
    }

    public class Camera : Behaviour
    {
        public float orthographicSize { get; set; } = 5f;
        public float aspect => (float)Screen.width / Screen.height;

        Vector2 HalfView => new Vector2(orthographicSize * aspect, orthographicSize);

        /// <summary>
        /// This always projects as an orthographic camera, whereas Unity casts perspective rays
        /// when the camera is not orthographic.
        /// </summary>
        public Ray ScreenPointToRay(Vector3 pos)
        {
            Vector3 viewport = new Vector3(pos.x / Screen.width, pos.y / Screen.height, 0);
            return new Ray(ViewportToWorldPoint(viewport), transform.rotation * Vector3.forward);
        }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            return new Vector3(local.x / (2 * HalfView.x) + 0.5f, local.y / (2 * HalfView.y) + 0.5f, local.z);
        }

        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            var local = new Vector3((position.x - 0.5f) * 2 * HalfView.x, (position.y - 0.5f) * 2 * HalfView.y, position.z);
            return transform.position + transform.rotation * local;
        }
    }

    /// <summary>Screen-space overlay: its graphics are placed in screen pixels.</summary>
    public class Canvas : Behaviour { }
}
