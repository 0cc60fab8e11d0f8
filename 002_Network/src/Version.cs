/*
 * Every frame, rewrites the GUIText on its object with the current local time, the bundle version
 * and the bundle date.
 */
using System;
using UnityEngine;



[AddComponentMenu("Scripts/Debug/FPSCounter")]
public class Version : MonoBehaviour
{
	void Update()
	{
		this.GetComponent<GUIText>().text = string.Format("time:{2} ver:{0} build:{1}", 
			HWUtils.getBundleVersion(),
			HWUtils.getBundleDate(),
			DateTime.Now.ToString("dd.MM.yyyy HH:mm:ss"));
	}
}
