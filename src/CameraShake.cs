/*
 * Shakes the object along its local z axis while the shared Shakeduration is above zero. The
 * offset flips sign each frame and shrinks by 0.97 every other frame, e.g. 0.5, -0.5, 0.485,
 * -0.485.
 */
using UnityEngine;

public class CameraShake : MonoBehaviour {
	
	private float ShakeY = 0.5F;
	private float ShakeYSpeed = 0.97F;

	
	
	
	public static float Shakeduration = 0;

	public void setShake(float someY)
	{
		ShakeY=someY;
	}
	
	
	void Update () {
		
		
		if (Shakeduration > 0) {
			
			
			Vector3 ShakeupAndDown = new Vector3 (0,0,ShakeY);
			
			if (ShakeY<0) {
				ShakeY*=ShakeYSpeed;
			}
			ShakeY=-ShakeY;
			
			transform.Translate (ShakeupAndDown, Space.Self);
			Shakeduration -= 0.05F;
		}





	}
}
