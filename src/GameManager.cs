/*
 * Keeps the save path chosen from a profile and the flag that lets the menu skip its intro. It
 * also sends the game back to the Main Menu scene whenever M is pressed.
 */
using UnityEngine;

public class GameManager : MonoBehaviour
{
    private static GameManager instance;

    public static GameManager MyInstance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<GameManager>();
            }
            return instance;
        }
    }
    public string currentSavePath;
    /// <summary>
    /// Set once the menu has been reached, so coming back skips the press-any-key intro.
    /// </summary>
    public bool menuStarted = false;

    public void SetCurrentSavePath(string id)
    {
        // For id "2", the path is the persistent data folder plus "/2".
        currentSavePath = Application.persistentDataPath + "/" + id;
    }

    public string GetCurrentSavePath()
    {
        return currentSavePath;
    }
    private void Update()
    {
        GameTools.MyInstance.KeyPressedAction(KeyCode.M, () => SceneChanger.MyInstance.ChangeScene("Main Menu"),null);
    }
}
