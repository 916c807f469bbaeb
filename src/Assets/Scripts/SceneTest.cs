/*
 * Logs once at Start a line per open scene giving its name, loaded state, whether it has unsaved
 * changes and whether it is in the build, then the scene count.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

// Description: Debugs what scene is currently opened, saved, in the build etc...
public class SceneTest : MonoBehaviour
{
    void Start()
    {
        string str = string.Empty;

        if (SceneManager.sceneCount > 0)
        {
            for (int i = 0; i < SceneManager.sceneCount; ++i)
            {
                Scene scene = SceneManager.GetSceneAt(i);
                str += scene.name;
                str += scene.isLoaded ? " (Loaded, " : " (Not Loaded, ";
                str += scene.isDirty ? "Dirty, " : "Clean, ";
                // A negative build index marks a scene not in the build settings.
                str += (scene.buildIndex >= 0) ? " in build)\n" : " NOT in build)\n";
            }
        }
        else
        {
            str = "No open scenes.";
        }

        Debug.Log(str + "Num of Scenes = " + SceneManager.sceneCount);
    }
}
