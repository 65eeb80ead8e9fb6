/*
 * Shared helpers: a per-axis scale from the current screen size, and instantiation of UI prefabs
 * resized by that scale. A per-frame key check runs one action for a given key and another for any
 * other keyboard key.
 */
using UnityEngine;
using UnityEngine.Events;

public class GameTools : MonoBehaviour
{
    private static GameTools instance;

    public static GameTools MyInstance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<GameTools>();
            }
            return instance;
        }
    }

    public Vector2 ScaleFactor()
    {
        Vector2 actualScreen, scaleFactor;
        actualScreen.x = Screen.width;
        actualScreen.y = Screen.height;
        // This is float division by the screen size: a 1920x1080 screen gives (4, 4), and a
        // 3840x2160 screen gives (2, 2).
        scaleFactor.x = 1920 * 4 / actualScreen.x;
        scaleFactor.y = 1080 * 4 / actualScreen.y;
        return scaleFactor;
    }
    public GameObject InstantiateObject(GameObject obj, Transform parent)
    {
        GameObject newObj = Instantiate(obj, parent);
        newObj.GetComponent<RectTransform>().sizeDelta *= ScaleFactor();
        return newObj;
    }

    public void KeyPressedAction(KeyCode keyCode, UnityAction onPressed, UnityAction onNotPressed)
    {
        // If the key is pressed
        if (Input.GetKeyDown(keyCode))
        {
            onPressed?.Invoke();
        }
        else
        {
            // If any other key is pressed
            if(Input.anyKeyDown && !Input.GetKeyDown(keyCode) && !Input.GetMouseButtonDown(0) && !Input.GetMouseButtonDown(1) && !Input.GetMouseButtonDown(2))
                onNotPressed?.Invoke();
        }
    }
}
