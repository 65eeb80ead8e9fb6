using UnityEngine;
using UnityEngine.UI;

public class MenuButton : UIButton
{
    /// <summary>
    /// An empty name does nothing instead of starting a transition.
    /// </summary>
    public void GoToScene(string newSceneName)
    {
        // We want to have transitions between scenes
        if (newSceneName != "")
        {
            SceneChanger.MyInstance.ChangeScene(newSceneName);
        }
    }

    public void Quit()
    {
        Application.Quit();
    }
}
