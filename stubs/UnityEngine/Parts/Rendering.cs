// Stand-in for UnityEngine rendering parts (Unity engine): Sprite, Material, Renderer, SpriteRenderer, MeshRenderer,
// LineRenderer, TextMesh, ParticleSystem, Camera, Canvas, CanvasGroup, RenderMode. Nothing is drawn; they hold values.
using System;

namespace UnityEngine
{
    public enum RenderMode { ScreenSpaceOverlay = 0, ScreenSpaceCamera = 1 }

    public class Sprite : Object { }

    public class Material : Object
    {
        public Color color = Color.white;

        public Material() { }
        public Material(Material source)
        {
            color = source.color;
            name = source.name;
        }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public string sortingLayerName = "Default";
        public Material sharedMaterial;
        private bool ownsMaterial;

        /// <summary>Reading it gives this renderer its own copy of the shared material, as Unity does.</summary>
        public Material material
        {
            get
            {
                if (!ownsMaterial)
                {
                    sharedMaterial = sharedMaterial != null ? new Material(sharedMaterial) : new Material();
                    ownsMaterial = true;
                }
                return sharedMaterial;
            }
            set
            {
                sharedMaterial = value;
                ownsMaterial = false;
            }
        }

        // A copy shares the material it was using, and makes its own on its first read of material.
        internal override void OnEngineCloned(Func<Object, Object> remap)
        {
            base.OnEngineCloned(remap);
            ownsMaterial = false;
        }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class MeshRenderer : Renderer { }

    public class LineRenderer : Renderer { }

    public class TextMesh : Component
    {
        public string text = "";
        public Color color = Color.white;
    }

    public class ParticleSystem : Component
    {
        public void Play() { }
        public void Stop() { }
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;

        /// <summary>The first live camera tagged "MainCamera", else the first live camera.</summary>
        public static Camera main
        {
            get
            {
                Camera first = null;
                foreach (var c in Object.LiveComponents<Camera>())
                {
                    if (c.gameObject.tag == "MainCamera") return c;
                    if (first == null) first = c;
                }
                return first;
            }
        }

        /// <summary>Viewport (0..1) to world for an orthographic camera looking down +z; z is the distance from the camera.</summary>
        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            Vector3 p = transform.position;
            float h = orthographicSize, w = orthographicSize * ((float)Screen.width / Screen.height);
            return new Vector3(p.x + (position.x * 2f - 1f) * w, p.y + (position.y * 2f - 1f) * h, p.z + position.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position) =>
            ViewportToWorldPoint(new Vector3(position.x / Screen.width, position.y / Screen.height, position.z));
    }

    public class Canvas : Behaviour
    {
        public RenderMode renderMode;
        public Camera worldCamera;
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha = 1f;
        public bool interactable = true;
        public bool blocksRaycasts = true;
        public bool ignoreParentGroups;
    }
}
