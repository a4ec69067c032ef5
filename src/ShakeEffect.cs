using UnityEngine;

/// <summary>
/// Rotates one GUI widget randomly with a swing that shrinks each tick, then restores its rotation.
/// </summary>
public class ShakeEffect : MonoBehaviour
{
	public GUIQuadObj thisT;
	
	Vector3 originEuler;
	
	public float randomZ = 10;
	
	float originRandomZ;
	
	public float num = 0.05f;
	
	// Use this for initialization
	void Start ()
	{		
		thisT = thisT ? thisT : GetComponent(typeof(GUIQuadObj)) as GUIQuadObj;
		
		originEuler = thisT.Rotation;	
		originRandomZ = randomZ;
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
        // The integer Range gives whole degrees from -5 to 4 on y; z uses a float range.
        Vector3 shakeEuler = new Vector3(0, Random.Range(-5,5), Random.Range(-randomZ,randomZ));  
        thisT.Rotation = shakeEuler;  
		// Each tick leaves 95% of the swing with num 0.05; CancelShake restores it for the next
		// shake.
		this.randomZ -= this.randomZ * num;
    }
	
	/// <summary>  
    /// 回到初始位置  
    /// </summary>  
    void CancelShake()  
    {  
        CancelInvoke();  
        thisT.Rotation = originEuler;  
        randomZ = originRandomZ;
    }  
}
