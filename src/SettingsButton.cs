using UnityEngine;
using UnityEngine.UI;

public class SettingsButton : UIButton
{
    /// <summary>
    /// The panel this button opens.
    /// </summary>
    public Fadeable component;

    private void Start()
    {
        buttonComp = GetComponent<Button>();
        buttonComp.onClick.AddListener(() => { component.Fade(null, null);});
    }
}
