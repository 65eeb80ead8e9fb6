using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneChanger : MonoBehaviour
{
    private static SceneChanger instance;

    [SerializeField]
    private Animator[] transitions;
    // The name of the scene that we want to load async
    public string nextSceneName = "";
    private int transitionIndex;
    private bool created;


    public static SceneChanger MyInstance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<SceneChanger>();
            }
            return instance;
        }
    }
    public bool IsCreated
    {
        get
        {
            return created;
        }
    }


    void Start()
    {
        created = true;
    }

    /// <summary>
    /// Called by an animation event when a transition begins. It loads settings in the Main Menu
    /// only if a file exists, and in Settings it creates the file first.
    /// </summary>
    public void OnFadeStart()
    {
        // If we are in the Main Menu and a settings file already exists we Load it
        if (SceneManager.GetActiveScene().name == "Main Menu" && SaveSystem.SettingsPathExists())
        {
            SaveManager.MyInstance.LoadSettings();
        }
        // Else if we are in the settgins panel
        else if (SceneManager.GetActiveScene().name == "Settings")
        {
            // If there is no settings file we save the default settings
            if (!SaveSystem.SettingsPathExists())
                SaveManager.MyInstance.SaveSettings();

            // We load the settings
            SaveManager.MyInstance.LoadSettings();
        }
    }
    /// <summary>
    /// Called by an animation event at the end of the transition; it resets the flag before the
    /// synchronous load.
    /// </summary>
    public void OnFadeComplete()
    {
        // We hide the panel again
        transitions[transitionIndex].SetBool("Started", false);

        // We load the next scene
        SceneManager.LoadScene(nextSceneName);
    }

    /// <summary>
    /// transitionIndex must be within the transitions array set in the Inspector. A second call
    /// mid-transition just replaces the target scene.
    /// </summary>
    public void ChangeScene(string sceneName)
    {
        // We set the current scene name that we are going to load
        nextSceneName = sceneName;

        // We start the transition
        transitions[transitionIndex].SetBool("Started", true);
    }

    public void ChangeTransition(int transitionIndex)
    {
        // We set the transition to use
        this.transitionIndex = transitionIndex;
    }
}
