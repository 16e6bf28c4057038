/*
 * Holds a sphere radius and a Transform for spring collision, and draws them as a green solid and
 * wire gizmo sphere when the transform is set.
 */
using UnityEngine;

namespace TORVILOR
{
    //弹簧外部碰撞体
    [System.Serializable]
    public class SpringCollider {
        public float Radius = 0.5f;
        public Transform transform = null;

        public void DrawDebug() {
            if (transform) {
                Gizmos.color = Color.green;
                Gizmos.DrawSphere(transform.position, Radius);
                Gizmos.DrawWireSphere(transform.position, Radius);
            }
        }
    }
}
