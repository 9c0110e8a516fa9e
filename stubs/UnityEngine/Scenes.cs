// Stand-in for the Unity engine's SceneManagement and Unity Ads, so the game's scripts run here.
// The ad's video ends at once and reports that it was watched to the end.
using System;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
        public int buildIndex { get; internal set; }
    }

    public static class SceneManager
    {
        /// <summary>The swap happens at the end of the frame.</summary>
        public static void LoadScene(string sceneName)
        {
            int index = World.scenes.FindIndex(s => s.name == sceneName);
            if (index < 0) Debug.LogError("Scene '" + sceneName + "' couldn't be loaded: it is not in the build settings.");
            else LoadScene(index);
        }

        public static void LoadScene(int sceneBuildIndex)
        {
            if (sceneBuildIndex < 0 || sceneBuildIndex >= World.scenes.Count) Debug.LogError("Scene " + sceneBuildIndex + " couldn't be loaded.");
            else World.pendingScene = sceneBuildIndex;
        }

        public static Scene GetActiveScene()
            => new Scene { name = World.activeScene < 0 ? string.Empty : World.scenes[World.activeScene].name, buildIndex = World.activeScene };
    }
}

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }

    public static class Advertisement
    {
        public static void Show(string placementId, ShowOptions showOptions)
        {
            Debug.Log("Ad '" + placementId + "' shown");
            showOptions?.resultCallback?.Invoke(ShowResult.Finished);
        }
    }
}
