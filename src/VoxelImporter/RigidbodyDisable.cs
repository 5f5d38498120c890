/*
 * On load, freezes this object's Rigidbody and every child Rigidbody by making them kinematic, and
 * optionally sets each mass from its mesh bounds. It then removes itself, so this work happens
 * only once.
 */
using UnityEngine;

namespace VoxelImporter
{
    public class RigidbodyDisable : MonoBehaviour
    {
        public bool massSet = true;
        public float massRate = 0.1f;

        void Awake()
        {
            System.Action<Rigidbody> action = (rb) =>
            {
                rb.isKinematic = true;

                if (this.massSet)
                {
                    var meshFilter = rb.GetComponent<MeshFilter>();
                    if (meshFilter != null && meshFilter.mesh)
                    {
                        // Mass is bounding-box volume times massRate: bounds of 1 by 2 by 3 give
                        // volume 6 and, at the default 0.1, a mass of 0.6.
                        float volume = meshFilter.mesh.bounds.size.x * meshFilter.mesh.bounds.size.y * meshFilter.mesh.bounds.size.z;
                        rb.mass = volume * this.massRate;
                    }
                }
            };

            var masterRigidbody = GetComponent<Rigidbody>();

            if (masterRigidbody != null) action(masterRigidbody);

            var rbs = GetComponentsInChildren<Rigidbody>();
            for (int i = 0; i < rbs.Length; ++i)
            {
                action(rbs[i]);
            }

            Destroy(this);
        }
    }
}
