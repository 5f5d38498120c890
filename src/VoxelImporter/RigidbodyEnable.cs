/*
 * Lets a kinematic piece start simulating physics at its first collision, and removes itself if
 * there is no Rigidbody to control.
 */
using UnityEngine;

namespace VoxelImporter
{
    public class RigidbodyEnable : MonoBehaviour
    {
        protected Rigidbody rb;

        void Awake()
        {
            this.rb = GetComponent<Rigidbody>();
            if (this.rb == null) Destroy(this);
        }

        void OnCollisionEnter()
        {
            this.rb.isKinematic = false;
        }
    }
}
