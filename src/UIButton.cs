using UnityEngine;
using UnityEngine.UI;

// The common base of the menu's buttons
public class UIButton : MonoBehaviour
{
    // Each button fetches its Button component in its own Start
    protected Button buttonComp;
}
