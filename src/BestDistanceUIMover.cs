/*
 * Slides a UI element into place and then out again. Start records its position as the target and
 * offsets it by quickSlideDistance. After move_delay_time, Update lerps it back using a
 * curve-weighted step. Once it is within 0.1 units, lateHide retargets it 800 units right and
 * destroys it five seconds later.
 */
using UnityEngine;

public class BestDistanceUIMover : MonoBehaviour {

    public AnimationCurve curve;
    Vector3 targetToReach;
    [Range(0f, 1f)]
    public float speed = 1;

    public bool QuickSlideOnEnable = true;
    public Vector3 quickSlideDistance = new Vector3(-200, 0, 0);

    [Range(0, 5)]
    public float move_delay_time;
    Vector3 currentPosition;
    float incrementStep = 0;
    Transform thisTransform;
    bool isDelay;
    void Start()
    {
        thisTransform = GetComponent<Transform>();
        targetToReach = thisTransform.position;
        if (QuickSlideOnEnable)
        {
            thisTransform.Translate(quickSlideDistance);
        }
        Invoke("Delay", move_delay_time);
    }
    void Update()
    {
        if (isDelay)
        {
            // With speed 1 the step reaches 1 after one second; if the curve gives 1 there, Lerp
            // lands on the target.
            thisTransform.position = Vector3.Lerp(thisTransform.position, targetToReach, curve.Evaluate(incrementStep));
            incrementStep += speed * Time.deltaTime;
			if (Vector3.Distance(thisTransform.position, targetToReach) <0.1f && doOnce)
			{
				doOnce=false;
				Invoke("lateHide",3);
			}
        }
    }
    void lateHide()
    {
        targetToReach = thisTransform.position +new Vector3(800,0,0);
		Destroy(this.gameObject,5);
        // The step restarts so the exit slide eases in the same way as the entry.
        incrementStep = 0;
    }

    bool doOnce=true;
    void Delay()
    {
        isDelay = true;
    }
}
