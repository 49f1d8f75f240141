// Stand-in for Unity's UnityEngine.MeshFilter (engine not available here).

namespace UnityEngine
{
    // The mesh an object is drawn with. Reading mesh gives the filter its own copy of the shared one
    // first, as Unity does; sharedMesh is the one that may be used by others too.
    public sealed class MeshFilter : Component
    {
        private Mesh shared;
        private bool ownCopy;

        public Mesh sharedMesh
        {
            get { return shared; }
            set { shared = value; ownCopy = false; }
        }

        public Mesh mesh
        {
            get
            {
                if (!ownCopy && shared != null)
                {
                    Mesh copy = (Mesh)shared.CloneAsset();
                    copy.name = shared.name + " Instance";
                    shared = copy;
                    ownCopy = true;
                }
                return shared;
            }
            set { shared = value; ownCopy = true; }
        }
    }
}
