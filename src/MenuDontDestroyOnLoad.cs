/*
 * Keeps this object across scene loads unless SceneChanger has already started; in that case the
 * object destroys itself.
 */
using UnityEngine;

public class MenuDontDestroyOnLoad : MonoBehaviour
{
    void Start()
    {
        if (!SceneChanger.MyInstance.IsCreated)
        {
            DontDestroyOnLoad(transform.gameObject);
        }
        else
        {
            Destroy(transform.gameObject);
        }
    }
}
