/*
 * Draws an editor gizmo: a half-unit forward ray and a cube in the object's pose.
 */
using UnityEngine;

public class GizmoObject : MonoBehaviour {

    public Color GColor = Color.white;
    public float GSize = 1.0f;
    void OnDrawGizmos() {
        Gizmos.color = GColor;
        var dir = transform.TransformDirection(Vector3.forward) / 2.0f;
        Gizmos.DrawRay(transform.position, dir);
        // The matrix scales by GSize and the cube is GSize wide, so GSize 2 draws a cube 4 units
        // wide.
        var m4 = Matrix4x4.TRS(transform.position, transform.rotation, Vector3.one * GSize );
        Gizmos.matrix = m4;
        Gizmos.DrawCube(Vector3.zero, Vector3.one * GSize);
    }
}
