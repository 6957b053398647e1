/*
 * Decides whether the current quality level is too high for the graphics card. The card counts as
 * too slow when the given probe shader is unsupported, or when an Intel or NVIDIA device name
 * matches one of the listed model fragments.
 */
using System;
using UnityEngine;

[Serializable]
public class GraphicsCardDetector
{
	private static string[] slowNvidiaCards = new string[]
	{
		"asus v9520",
		"asus v9560",
		"geforce fx 51",
		"geforce fx 52",
		"geforce fx 55",
		"geforce fx 56",
		"geforce fx 57",
		"geforce fx go",
		"geforce pcx 53",
		"geforce pcx 57",
		"nv34map"
	};

	private static string[] slowIntelCards = new string[]
	{
		" 915",
		" 945",
		" 965",
		" broadwater",
		" gma 900",
		" gma 950",
		" gma x3100",
		" 82915",
		" 82945",
		" 946g",
		" g33/",
		" g965",
		" q35 ",
		" q965/"
	};

	public GraphicsCardDetector()
	{
	}

	public static bool tooGoodQualityWithSluggishCard(Shader shaderDetectFragmentPrograms)
	{
		// The Fast and Fastest levels are never reported as too high.
		if (QualitySettings.currentLevel == QualityLevel.Fast || QualitySettings.currentLevel == QualityLevel.Fastest)
		{
			return false;
		}
		// If the probe shader is unsupported, the card is treated as old without checking its
		// name.
		if (!shaderDetectFragmentPrograms.isSupported)
		{
			Debug.Log("Old graphics card detected");
			return true;
		}
		// The model lists are lowercase, so the device and vendor names are lowercased before
		// matching.
		string deviceName = SystemInfo.graphicsDeviceName.ToLower();
		string vendor = SystemInfo.graphicsDeviceVendor.ToLower();
		if (vendor.Contains("intel") && StringTools.stringContainsAny(deviceName, slowIntelCards))
		{
			Debug.Log("Slow Intel card detected");
			return true;
		}
		if (vendor.Contains("nvidia") && StringTools.stringContainsAny(deviceName, slowNvidiaCards))
		{
			Debug.Log("Slow NVIDIA card detected");
			return true;
		}
		return false;
	}
}
