/*
 * Sets the reported graphics memory, starts the quality component on a freshly reset engine, and
 * checks the quality level and texture limit it has chosen after one frame.
 */
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class QualityTests
{
    [Theory]
    [InlineData(128, 0, 1)]
    [InlineData(256, 1, 7)]
    [InlineData(2048, 6, 0)]
    public void Job19_QualityFollowsGraphicsMemory(int megabytes, int level, int textureLimit)
    {
        Engine.Reset();
        // Preset to 7, so the 256 MB case passes only if the component leaves that value in place
        // or sets it again.
        QualitySettings.masterTextureLimit = 7;
        SystemInfo.graphicsMemorySize = megabytes;
        new GameObject("quality").AddComponent<GameQualitySettings>();
        Engine.StartScene();
        Engine.Frame();
        Assert.Equal(level, QualitySettings.GetQualityLevel());
        Assert.Equal(textureLimit, QualitySettings.masterTextureLimit);
    }
}
