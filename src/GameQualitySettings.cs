/*
 * Picks a quality level once at start from the graphics memory the device reports in megabytes,
 * and halves texture resolution on the smallest devices.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameQualitySettings : MonoBehaviour {
    public Text availableRamText;
	// Use this for initialization
	void Start () {
		// Brackets: up to 128 MB gives level 0 with a texture limit of 1 (half size), 129–256
		// gives level 1, up to 512 gives level 4, up to 1024 gives level 5, and anything above
		// gives level 6.
		if(SystemInfo.graphicsMemorySize <=128)
		{
			QualitySettings.SetQualityLevel (0);
			QualitySettings.masterTextureLimit = 1;
		}else if(SystemInfo.graphicsMemorySize <= 256 && SystemInfo.graphicsMemorySize > 128)
		{
			QualitySettings.SetQualityLevel (1);
		}else if (SystemInfo.graphicsMemorySize <=512 && SystemInfo.graphicsMemorySize > 256) {
			QualitySettings.SetQualityLevel (4);
			QualitySettings.masterTextureLimit = 0;
		}else if (SystemInfo.graphicsMemorySize <=1024 && SystemInfo.graphicsMemorySize > 512) {
			QualitySettings.SetQualityLevel (5);
			QualitySettings.masterTextureLimit = 0;
		}else if (SystemInfo.graphicsMemorySize > 1024 ) 
		{
			QualitySettings.SetQualityLevel (6);
			QualitySettings.masterTextureLimit = 0;
		}
	}
}
