/*
 * Shakes the attached camera by jittering its viewport rect for delayTime seconds, then restores
 * the full rect and rearms the timer; Space triggers a strength-1 shake.
 */
using UnityEngine;


public class ShakeCamera : MonoBehaviour {

	public float shakeTime;  //震动时间
	private Camera cam;
	public bool isshakeCamera;  //是否震动
	private float frameTime = 0.03f;    //震动动作内频率控制
	public float delayTime = 0.3f; //震动时间
	private  float fps=30.0f;    //控制震动幅度变化频率
	private float shakeDelta = 0.01f;    //震动幅度
	
	
	void Start () {
		
		shakeTime = delayTime;
		cam = GetComponent<Camera>(); 
	
	}
	
	// Update is called once per frame
	void Update () {	
		if (isshakeCamera && cam && shakeTime > 0)
	    {
	        shakeTime -= Time.deltaTime;
			if (shakeTime <=0)
			{   
				//以下每一行为清零语句
				cam.rect = new Rect(0f,0f,1f,1f);   
				isshakeCamera=false;
				shakeTime = delayTime;
				frameTime = 0.03f;
			}
			else
			{   
				frameTime+=Time.deltaTime;
				if (frameTime > 1.0/fps){
					frameTime = 0;
					// About 30 times a second the viewport is offset by up to shakeDelta on each
					// axis.
					cam.rect=new Rect(shakeDelta * (-1.0f + 2.0f * Random.value),shakeDelta * (-1.0f + 2.0f * Random.value),1f,1f);
				}
			}
	    }
			
		if (Input.GetKeyDown(KeyCode.Space))
			shakeCamera(1);

			
	
	}
	
	public void shakeCamera(float shakeMul=1)
	{
		if (shakeMul==0)
			shakeMul=1;
		// Amplitude grows by half of the multiplier's excess over 1: 1 gives 0.01, 3 gives 0.02,
		// and 0 is treated as 1.
		shakeDelta = 0.01f * (1.0f + (shakeMul-1.0f)/2 );
		isshakeCamera = true;
	}
}
