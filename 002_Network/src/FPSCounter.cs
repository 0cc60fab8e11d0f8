/*
 * Unity component that, every m_updateInterval seconds of real time, writes the measured frame
 * rate and a few diagnostics into the GUIText on the same object. The diagnostics are atlas size,
 * managed memory, stencil support, charge level and init time.
 */
using System;
using System.Globalization;
using UnityEngine;



[AddComponentMenu("Scripts/Debug/FPSCounter")]
public class FPSCounter : MonoBehaviour
{
	private float m_lastInterval;
	private int m_frames;
	private float m_fps;
	public float m_updateInterval = 0.5f;

	private void Start()
	{
		m_lastInterval = Time.realtimeSinceStartup;
		m_frames = 0;
	}

	private void Update()
	{
		++m_frames;
		float timeNow = Time.realtimeSinceStartup;
		if (timeNow > m_lastInterval + m_updateInterval)
		{
			// Frames counted since the last refresh divided by the elapsed real seconds; for
			// example, 31 frames over 0.52 s gives about 59.6.
			m_fps = m_frames / (timeNow - m_lastInterval);
			m_frames = 0;
			m_lastInterval = timeNow;
			this.GetComponent<GUIText>().text =
				string.Format("FPS: {0}\n" +
					              "Total UI atlases: {1}\n" +
					              "Total memoty: {2}\n" +
					              "Support stencil: {3}\n"+
					              "Charge level: {4}\n"+
					              "Init time: {5}",
				              m_fps.ToString("f2", CultureInfo.CurrentCulture),
				              Utility.FormatMemSizeString(AtlasManager.instance.TotalAtlasSize / 1024),
				              Utility.FormatMemSizeString(GC.GetTotalMemory(false)/1024),
				              GameSettings.IsSupportStencilBuffer,
				              HWUtils.getChargeLevel(),
				              MenuLogin.InitTime);
		}
	}
}
