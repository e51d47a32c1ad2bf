/*
 * Runs after each frame's updates and eases the camera toward a goal set by the target: the same x
 * clamped to min..max, z offset by zDistance, and y offset by yDistance only when yPosControl is
 * set. Without a target, the camera stays put.
 */
using UnityEngine;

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

	private void Start()
	{
		this.cameraTransform = base.GetComponent<Transform>();
	}

	private void LateUpdate()
	{
		if (this.targetTransform == null)
		{
			return;
		}
		Vector3 newPosition = this.cameraTransform.position;
		Vector3 targetPosition = this.targetTransform.position;
		// Leaves x equal to the target's x.
		newPosition.x -= newPosition.x - targetPosition.x;
		newPosition.z = targetPosition.z + this.zDistance;
		if (this.yPosControl)
		{
			newPosition.y = targetPosition.y + this.yDistance;
		}
		if (newPosition.x > this.max)
		{
			newPosition.x = this.max;
		}
		else if (newPosition.x < this.min)
		{
			newPosition.x = this.min;
		}
		this.cameraTransform.position = Vector3.Lerp(this.cameraTransform.position, newPosition, this.speed * Time.deltaTime);
	}
}
