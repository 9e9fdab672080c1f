/*
 * Draws an editor gizmo: a half-unit ray along the object's forward axis, then a cube placed with
 * the object's position and rotation.
 */
using UnityEngine;

public class GizmoObject : MonoBehaviour
{
    public Color GColor = Color.white;
    public float GSize = 1.0f;

    void OnDrawGizmos()
    {
        Gizmos.color = GColor;

        Vector3 direction = transform.TransformDirection(Vector3.forward) / 2;
        Gizmos.DrawRay(transform.position, direction);

        Matrix4x4 rotationMatrix = Matrix4x4.TRS(transform.position, transform.rotation, Vector3.one * GSize);

        Gizmos.matrix = rotationMatrix;
        // The matrix already scales by GSize, so the drawn edge is GSize squared. For example, a
        // GSize of 2 gives an edge of 4.
        Gizmos.DrawCube(Vector3.zero, Vector3.one * GSize);
    }
}
