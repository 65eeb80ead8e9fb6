/*
 * Turns the first effect in the post-process volume's profile on or off, reached through a lazily
 * located scene singleton.
 */
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;

public class LightningManager : MonoBehaviour
{
    private static LightningManager instance;

    [SerializeField]
    private GameObject postProcessObj;

    public static LightningManager MyInstance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<LightningManager>();
            }
            return instance;
        }
    }

    /// <summary>
    /// Needs postProcessObj to carry a PostProcessVolume whose profile has at least one setting.
    /// </summary>
    public void SetPostprocess(bool active)
    {
        // We get the profile and set the state of the first setting
        postProcessObj.GetComponent<PostProcessVolume>().profile.settings[0].active = active;
    }
}
