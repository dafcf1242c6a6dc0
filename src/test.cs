/*
 * Draws the assigned camera's view volume as a Scene view gizmo: a wire box for orthographic
 * cameras and a frustum otherwise.
 */
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class test : MonoBehaviour {

    [SerializeField] private Camera cam;

	public virtual void OnDrawGizmos()
    {
		if (cam != null)
		{
			Matrix4x4 oldGizmosMatrix = Gizmos.matrix;
			// Draw the camera frustum in the Scene view
			Gizmos.matrix = Matrix4x4.TRS(transform.position, transform.rotation, Vector3.one);

			if (cam.orthographic)
			{
				float spread = cam.farClipPlane - cam.nearClipPlane;
				float center = (cam.farClipPlane + cam.nearClipPlane) * 0.5f;
				// The box spans the clip range in depth and is orthographicSize*2 tall; for
				// example, size 5 and aspect 1.6 give a box 16 wide by 10 tall.
				Gizmos.DrawWireCube(new Vector3(0, 0, center), new Vector3(cam.orthographicSize * 2 * cam.aspect, cam.orthographicSize * 2, spread));
			}
			else
			{
				Gizmos.DrawFrustum(Vector3.zero, cam.fieldOfView, cam.farClipPlane, cam.nearClipPlane, cam.aspect);
			}
			Gizmos.matrix = oldGizmosMatrix;
		}
    }
}
