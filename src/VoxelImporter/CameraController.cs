/*
 * Keeps the camera at its starting horizontal offset from transformLookAt while leaving its height
 * unchanged; transformLookAt must be set before Awake.
 */
using UnityEngine;

namespace VoxelImporter
{
    public class CameraController : MonoBehaviour
    {
        public Transform transformCache { get; protected set; }

        public Transform transformLookAt;
        protected Vector3 defaultPosition;

        void Awake()
        {
            this.transformCache = this.transform;
            this.defaultPosition = this.transformCache.position - this.transformLookAt.position;
        }

        void Update()
        {
            Vector3 pos = this.transformLookAt.position + this.defaultPosition;
            // With offset (0, 10, -8) and the target at (3, 0, 5), the camera moves to x 3 and z
            // -3 and keeps its current y.
            this.transformCache.position = new Vector3(pos.x, this.transformCache.position.y, pos.z);
        }
    }
}
