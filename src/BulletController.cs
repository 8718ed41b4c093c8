/*
 * Moves a bullet along its local left or right axis at Speed × 10 units per second, so the default
 * 0.5 gives 5 units per second.
 */
using UnityEngine;
public class BulletController : MonoBehaviour {

	public enum BulletMove{left,right};
	public BulletMove PresentMoveSide= BulletMove.left;
	public float Speed=0.5f;
	void Start () {
		
	}
	
	void Update () {
	switch(PresentMoveSide)
	{
		case BulletMove.left:
		transform.Translate(Vector3.left* Speed *10* Time.deltaTime);
		break;
	case BulletMove.right:
		transform.Translate(Vector3.right* Speed *10* Time.deltaTime);
		break;
	}
	}
}
