using UnityEngine;
using System.Collections;

/// <summary>
/// The match camera: follows the helicopter (the drone or a point the level names) smoothly, zooms
/// in while the drone stands on a footboard and back out when it leaves, and shakes on hits.
/// </summary>
public class CameraScript : MonoBehaviour {

	public static CameraScript camInstance;

	public Camera cam;
	public Transform helicopter;
	public float camSpeedMultiplier = 1;
	public bool isZoomingIn;
	public bool isZoomingOut;

	public float followTime = 0.15f;
	public float normalSize = 5f;
	public float zoomedInSize = 4.2f;
	public float zoomTime = 0.4f;

	private Vector2 followSpeed;
	private float zoomSpeed;
	private float shakeAmount;
	private float shakeTime;

	void Awake(){
		camInstance = this;
		if(cam == null){
			cam = GetComponent<Camera>();
		}
	}

	void LateUpdate(){
		if(helicopter != null){
			Vector2 position = Vector2.SmoothDamp(transform.position, helicopter.position, ref followSpeed, followTime / Mathf.Max(camSpeedMultiplier, 0.01f));
			transform.position = new Vector3(position.x, position.y, transform.position.z);
		}
		if(isZoomingIn || isZoomingOut){
			float target = isZoomingIn ? zoomedInSize : normalSize;
			cam.orthographicSize = Mathf.SmoothDamp(cam.orthographicSize, target, ref zoomSpeed, zoomTime);
			if(Mathf.Abs(cam.orthographicSize - target) < 0.01f){
				cam.orthographicSize = target;
				isZoomingIn = isZoomingOut = false;
			}
		}
		if(shakeTime > 0){
			shakeTime -= Time.deltaTime;
			transform.position += (Vector3)(Random.insideUnitCircle * shakeAmount);
		}
	}

	public static void Shake(float amount, float duration){
		if(camInstance == null){
			return;
		}
		camInstance.shakeAmount = amount;
		camInstance.shakeTime = duration;
	}
}
