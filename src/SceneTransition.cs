using UnityEngine;

/// <summary>
/// Put on the transition animator's object so its animation events reach the persistent
/// SceneChanger.
/// </summary>
public class SceneTransition : MonoBehaviour
{
    // Warning: these 2 methods need to be public for the transition animation events to work
    public void OnFadeStart()
    {
        SceneChanger.MyInstance.OnFadeStart();
    }
    public void OnFadeComplete()
    {
        SceneChanger.MyInstance.OnFadeComplete();
    }
}
