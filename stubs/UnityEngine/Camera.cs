// Stand-in for Unity's UnityEngine.Camera (engine not available here).
using System;

namespace UnityEngine
{
    // Projects between the world and Screen pixels (origin at the bottom left) through its transform:
    // it looks along its forward (+z) axis, in perspective or, when orthographic, square on.
    public sealed class Camera : Behaviour
    {
        private const float nearClipPlane = 0.3f;

        public float fieldOfView = 60f;
        public bool orthographic;
        public float orthographicSize = 5f;
        // The part of the screen drawn into, in fractions of the screen.
        public Rect rect = new Rect(0f, 0f, 1f, 1f);

        // The first enabled camera on an active object tagged "MainCamera".
        public static Camera main
        {
            get
            {
                foreach (GameObject go in GameObject.SceneObjects())
                {
                    Camera c = go.GetComponent<Camera>();
                    if (c != null && c.enabled && go.tag == "MainCamera" && go.activeInHierarchy)
                    {
                        return c;
                    }
                }
                return null;
            }
        }

        public static Camera mainCamera
        {
            get { return main; }
        }

        private Rect pixelRect
        {
            get { return new Rect(rect.x * Screen.width, rect.y * Screen.height, rect.width * Screen.width, rect.height * Screen.height); }
        }

        // Half the height of the view at distance z in front of the camera.
        private float HalfHeight(float z)
        {
            return orthographic ? orthographicSize : (float)Math.Tan(fieldOfView * Math.PI / 360.0) * z;
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            Rect px = pixelRect;
            float halfH = HalfHeight(local.z);
            float halfW = halfH * px.width / px.height;
            float nx = halfW == 0f ? 0f : local.x / halfW;
            float ny = halfH == 0f ? 0f : local.y / halfH;
            return new Vector3(px.x + (nx + 1f) * 0.5f * px.width, px.y + (ny + 1f) * 0.5f * px.height, local.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Rect px = pixelRect;
            float nx = (position.x - px.x) / px.width * 2f - 1f;
            float ny = (position.y - px.y) / px.height * 2f - 1f;
            float halfH = HalfHeight(position.z);
            float halfW = halfH * px.width / px.height;
            return transform.position + transform.rotation * new Vector3(nx * halfW, ny * halfH, position.z);
        }

        internal bool Sees(Vector3 position)
        {
            Vector3 p = WorldToScreenPoint(position);
            Rect px = pixelRect;
            return p.z >= nearClipPlane && p.x >= px.x && p.x <= px.x + px.width && p.y >= px.y && p.y <= px.y + px.height;
        }

        // From the near plane through the screen point.
        public Ray ScreenPointToRay(Vector3 position)
        {
            Vector3 near = ScreenToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
            Vector3 far = ScreenToWorldPoint(new Vector3(position.x, position.y, nearClipPlane + 1f));
            return new Ray(near, far - near);
        }
    }
}
