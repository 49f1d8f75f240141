// Stand-in for Unity's UnityEngine.Renderer (engine not available here).

namespace UnityEngine
{
    // Holds the materials an object is drawn with. Reading material or materials gives the renderer
    // its own copies of the shared ones first, as Unity does.
    public class Renderer : Component
    {
        private Material[] shared = new Material[0];
        private bool ownCopies;
        public bool enabled = true;

        public Material[] sharedMaterials
        {
            get { return (Material[])shared.Clone(); }
            set { shared = (Material[])value.Clone(); ownCopies = false; }
        }

        public Material sharedMaterial
        {
            get { return shared.Length > 0 ? shared[0] : null; }
            set { SetFirst(value); ownCopies = false; }
        }

        public Material[] materials
        {
            get { MakeOwnCopies(); return (Material[])shared.Clone(); }
            set { shared = (Material[])value.Clone(); ownCopies = true; }
        }

        public Material material
        {
            get { MakeOwnCopies(); return shared.Length > 0 ? shared[0] : null; }
            set { SetFirst(value); ownCopies = true; }
        }

        private void SetFirst(Material m)
        {
            if (shared.Length == 0)
            {
                shared = new Material[1];
            }
            shared[0] = m;
        }

        private void MakeOwnCopies()
        {
            if (ownCopies)
            {
                return;
            }
            ownCopies = true;
            for (int i = 0; i < shared.Length; i++)
            {
                if (shared[i] != null)
                {
                    shared[i] = new Material(shared[i]);
                    shared[i].name = shared[i].name + " (Instance)";
                }
            }
        }

        // Whether a camera would draw it: it is enabled on an active object and the centre of its box is
        // in front of an enabled camera, inside that camera's part of the screen.
        public bool isVisible
        {
            get
            {
                if (!enabled || !gameObject.activeInHierarchy)
                {
                    return false;
                }
                Vector3 center = bounds.center;
                foreach (GameObject go in GameObject.SceneObjects())
                {
                    Camera c = go.GetComponent<Camera>();
                    if (c != null && c.enabled && go.activeInHierarchy && c.Sees(center))
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        // The box around the object's mesh in the world (a point at the object when it has none).
        public Bounds bounds
        {
            get
            {
                MeshFilter filter = GetComponent<MeshFilter>();
                Mesh mesh = filter != null ? filter.sharedMesh : null;
                if (mesh == null || mesh.vertexCount == 0)
                {
                    return new Bounds(transform.position, Vector3.zero);
                }
                Matrix4x4 m = transform.localToWorldMatrix;
                Vector3 min = m.MultiplyPoint3x4(mesh.vertices[0]);
                Vector3 max = min;
                foreach (Vector3 v in mesh.vertices)
                {
                    Vector3 w = m.MultiplyPoint3x4(v);
                    min = new Vector3(Mathf.Min(min.x, w.x), Mathf.Min(min.y, w.y), Mathf.Min(min.z, w.z));
                    max = new Vector3(Mathf.Max(max.x, w.x), Mathf.Max(max.y, w.y), Mathf.Max(max.z, w.z));
                }
                return new Bounds((min + max) * 0.5f, max - min);
            }
        }
    }
}
