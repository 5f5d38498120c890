/*
 * Each frame, turns a mouse click or touch into an explosion at the point it hits in the scene.
 * Every Rigidbody within radius is made non-kinematic first, so frozen pieces can fly, and then
 * pushed.
 */
using UnityEngine;

namespace VoxelImporter
{
    //Touch Explosion Effect
    public class TouchExplosion : MonoBehaviour
    {
        public float radius = 10;
        public float power = 500;


        void Update()
        {
            bool isPush = false;
            Vector3 pos = Vector3.zero;

            if (Input.GetMouseButtonDown(0))
            {
                isPush = true;
                pos = Input.mousePosition;
            }

            // A touch overrides the mouse position, and it fires on every frame the touch is held,
            // not only when it begins.
            if (0 < Input.touchCount)
            {
                isPush = true;
                var touch = Input.GetTouch(0);
                pos = touch.position;
            }

            if (isPush)
            {
                RaycastHit hit;
                // Rays reach at most 1000 units from Camera.main; a miss does nothing.
                if (Physics.Raycast(Camera.main.ScreenPointToRay(pos), out hit, 1000))
                {
                    var hitColls = Physics.OverlapSphere(hit.point, this.radius);
                    foreach (var hitColl in hitColls)
                    {
                        var rb = hitColl.GetComponent<Rigidbody>();
                        if (rb == null) continue;
                        rb.isKinematic = false;
                        // Passing radius again makes the push weaken with distance from the hit
                        // point.
                        rb.AddExplosionForce(this.power, hit.point, this.radius);
                    }
                }
            }
        }
    }
}
