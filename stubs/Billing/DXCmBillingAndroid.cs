// Stands in for the carrier billing SDK (DXCmBillingAndroid, the Android plugin that charges a
// product to the phone bill). Nothing is charged, paid or granted here: every request is answered
// unpaid ("2") one frame later, by sending the caller's method with the answer to the object of
// the caller's name, as the SDK does.
using System.Collections.Generic;
using UnityEngine;

public class DXCmBillingAndroid
{
	static DXCmBillingAndroid instance;

	public static DXCmBillingAndroid Instance
	{
		get
		{
			if (instance == null)
				instance = new DXCmBillingAndroid();
			return instance;
		}
	}

	Relay relay;

	public void DoBillingFast(string objectName, string method, int product)
	{
		if (relay == null)
			relay = new GameObject("DXCmBillingAndroid").AddComponent<Relay>();
		relay.Add(new Request { objectName = objectName, method = method, product = product, frame = Time.frameCount });
	}

	class Request
	{
		public string objectName, method;
		public int product;
		public int frame;
	}

	// Answers the requests of earlier frames; it goes with the scene, and its pending requests with it.
	class Relay : MonoBehaviour
	{
		List<Request> pending = new List<Request>();

		public void Add(Request r)
		{
			pending.Add(r);
		}

		void Update()
		{
			List<Request> due = pending.FindAll(r => r.frame < Time.frameCount);
			pending.RemoveAll(r => r.frame < Time.frameCount);
			foreach (Request r in due)
			{
				Debug.Log("DXCmBilling: product " + r.product + " -> " + r.objectName + "." + r.method + "(\"2\")");
				GameObject go = GameObject.Find(r.objectName);
				if (go != null)
					go.SendMessage(r.method, "2", SendMessageOptions.DontRequireReceiver);
			}
		}
	}
}
