using UnityEngine;

public class SettingsButton : UIButton
{
    /// <summary>
    /// The panel this button opens; it has no behaviour here.
    /// </summary>
    public Fadeable component;
}
