using UnityEngine;

/// <summary>
/// Moves the camera toward a point offset from the target each frame, with its x clamped between
/// min and max.
/// </summary>
public class CameraFollow : MonoBehaviour
{
	public Transform targetTransform;

	private Transform cameraTransform;

	public float max = 2f;

	public float min = -2f;

	public float speed = 0.1f;

	public float zDistance = -5f;

	public float yDistance = -2f;

	public bool yPosControl = true;

	public CameraFollow()
	{
	}

	private void Start()
	{
		this.cameraTransform = base.GetComponent<Transform>();
	}

	private void LateUpdate()
	{
		// With no target assigned the camera stays where it is.
		if (this.targetTransform == null)
		{
			return;
		}
		Vector3 vector = this.cameraTransform.position;
		Vector3 position = this.targetTransform.position;
		// This sets x equal to the target's x.
		vector.x -= vector.x - position.x;
		vector.z = position.z + this.zDistance;
		if (this.yPosControl)
		{
			vector.y = position.y + this.yDistance;
		}
		if (vector.x > this.max)
		{
			vector.x = this.max;
		}
		else if (vector.x < this.min)
		{
			vector.x = this.min;
		}
		// Blend factor is speed times frame time: at 0.1 and 60 fps the camera moves about 0.17
		// percent of the gap per frame, so it follows slowly.
		this.cameraTransform.position = Vector3.Lerp(this.cameraTransform.position, vector, this.speed * Time.deltaTime);
	}
}
