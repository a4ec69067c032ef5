/*
 * Shakes three GUI cameras, found by name in Start, with one random rotation per tick.
 * CameraEarthQuake repeats CameraShake every rate seconds starting at once and calls CancelShake
 * after dura seconds, which stops every pending invoke on this component and resets the angles;
 * Start must have run first.
 */
using UnityEngine;

public class CameraEffect : MonoBehaviour
{
	Transform thisT;
	
	Vector3 originEuler;
	
	Transform cameraT;
	
	//全屏震动
	public float cMagnitude = 1.0f;
	
	Transform cameraT2;
	
	// Use this for initialization
	void Start ()
	{
		thisT = GameObject.Find("GUICameraL3").transform;
		
		originEuler = thisT.localEulerAngles;	
		
		cameraT = GameObject.Find("GUICameraL2").transform;	
		cameraT2 = GameObject.Find("GUICameraL1").transform;	
	}
	
	/// <summary>
	/// dura  持续时间 固定技能时间
	/// rate  震动频率 震动一次时间 个人认为越短越好
	/// </summary>
	public void CameraEarthQuake(float dura, float rate) 
	{
        InvokeRepeating("CameraShake", 0f, rate);  
        Invoke("CancelShake", dura);  
    }  
	
	/// <summary>  
    /// 抖动  
    /// </summary>  
    void CameraShake()  
    {  
        //屏幕在震动，不能做UI相关的动作
		//thisT用来让非3d的东西抖动
        Vector3 shakeEuler = new Vector3(Random.Range(-cMagnitude,cMagnitude), Random.Range(-cMagnitude,cMagnitude), 0);  
        thisT.localEulerAngles = shakeEuler;   
		
		//全屏震动
		cameraT.localEulerAngles = shakeEuler;
		cameraT2.localEulerAngles = shakeEuler;
    }
	
	/// <summary>  
    /// 回到初始位置  
    /// </summary>  
    void CancelShake()  
    {  
        CancelInvoke();  
        // Only L3 gets its saved starting angles back; L2 and L1 return to zero rotation.
        thisT.localEulerAngles = originEuler;  
		
		//全屏震动
		cameraT.localEulerAngles = Vector3.zero;
		cameraT2.localEulerAngles = Vector3.zero;
    }  
}
