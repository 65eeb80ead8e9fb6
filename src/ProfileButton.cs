using UnityEngine;
using UnityEngine.UI;

public class ProfileButton : UIButton
{
    [SerializeField]
    private string profileId;

    // Saves the current profile save id
    public void SetCurrentProfileId()
    {
        // Sets the path that later saves use
        GameManager.MyInstance.SetCurrentSavePath(profileId);
    }

    private void Start()
    {
        buttonComp = GetComponent<Button>();
        buttonComp.onClick.AddListener(() => { SetCurrentProfileId(); MenuManager.MyInstance.ShowDifficultyPanel();});
    }
}
