using UnityEngine;

public class CameraShake : MonoBehaviour {

	// Transform of the camera to shake. Grabs the gameObject's transform
	// if null.
	public Transform camTransform;
	
	// Amplitude of the shake. A larger value shakes the camera harder.
	public float shakeAmount = 0.7f;
	public float decreaseFactor = 1.0f;
	// How long the object should shake for.
	public float shake;

	/// <summary>
	/// The rest position is taken on enable; moving the camera locally while enabled gets undone by
	/// the shake.
	/// </summary>
	Vector3 originalPos;

public static CameraShake Static;

	void Awake()
	{
		if (camTransform == null)
		{
			camTransform = GetComponent<Transform>();
		}

Static=this;

	}

	void OnEnable()
	{
		originalPos = camTransform.localPosition;
	}

	void Update()
	{
		if (shake > 0)
		{
			camTransform.localPosition = originalPos + Random.insideUnitSphere * shakeAmount; 
			// Shake counts down in seconds scaled by decreaseFactor; 0.5 with factor 1 lasts half
			// a second.
			shake -= Time.deltaTime * decreaseFactor; 
		}
		else
		{
			// Clamping to zero and restoring the position each frame also pins the camera at rest
			// while not shaking.
			shake = 0f;
			camTransform.localPosition = originalPos;
		}
	}
}
