// Stand-in for UnityEngine.SceneManagement.SceneManager (Unity engine). Not Unity's code: a plain C# stand-in.
// There are no scene files: the host registers each scene (build index, name, builder) with the
// STAND-IN ONLY RegisterScene; LoadScene ends the frame, destroys the scene's objects but those kept
// by DontDestroyOnLoad, and runs the scene's builder (see Engine).
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        internal sealed class SceneEntry
        {
            public int buildIndex;
            public string name;
            public Action builder;
        }

        static readonly List<SceneEntry> s_Scenes = new List<SceneEntry>();

        // STAND-IN ONLY: adds a scene to the table (replacing one with the same build index).
        public static void RegisterScene(int buildIndex, string name, Action builder)
        {
            s_Scenes.RemoveAll(s => s.buildIndex == buildIndex);
            s_Scenes.Add(new SceneEntry { buildIndex = buildIndex, name = name, builder = builder });
        }

        public static void LoadScene(int sceneBuildIndex)
        {
            SceneEntry e = s_Scenes.Find(s => s.buildIndex == sceneBuildIndex);
            if (e == null)
            {
                Debug.Log("Scene with build index " + sceneBuildIndex + " couldn't be loaded because it has not been added to the build settings.");
                return;
            }
            Engine.RequestScene(e);
        }

        public static void LoadScene(string sceneName)
        {
            SceneEntry e = s_Scenes.Find(s => s.name == sceneName);
            if (e == null)
            {
                Debug.Log("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings.");
                return;
            }
            Engine.RequestScene(e);
        }
    }
}
