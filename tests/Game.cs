using EngineStandIn;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts from a fresh process state: the example's scenes, no save, a
/// 1920x1080 screen.</summary>
public abstract class GameTest
{
    protected GameTest()
    {
        Host.Reset();
        Scenes.Register();
        Host.SetScreen(1920, 1080, false);
    }

    protected static T Find<T>() where T : Component => Host.Find<T>();

    protected static void Frames(int count)
    {
        for (int i = 0; i < count; i++) Host.Frame();
    }
}
