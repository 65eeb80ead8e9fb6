/*
 * Sets up a difficulty choice button. Hovering fills the menu's shared tooltip with this button's
 * five serialized strings and flips the tooltip's visibility. Leaving clears the strings and flips
 * it back. A click plays a sound, has MenuManager freeze the menu and start its glitch-then-intro
 * sequence, and disables this button.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class DifficultyButton : UIButton, IPointerEnterHandler, IPointerExitHandler
{
    [SerializeField]
    private string description, gold, dmgTaken, dmgDealt, itemsRate;

    private void Start()
    {
        buttonComp = GetComponent<Button>();
        buttonComp.onClick.AddListener(() => {
            SFXManager.MyInstance.PlaySound("tick");
            MenuManager.MyInstance.FreezeEnviroment();
            Freeze();
        });
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        MenuManager.MyInstance.difficultyToolip.GetComponent<DifficultyTooltip>().SetTexts(description,gold,dmgTaken,dmgDealt,itemsRate);
        MenuManager.MyInstance.difficultyToolip.GetComponent<Fadeable>().FadeInstantly();
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        MenuManager.MyInstance.difficultyToolip.GetComponent<DifficultyTooltip>().ClearTexts();
        MenuManager.MyInstance.difficultyToolip.GetComponent<Fadeable>().FadeInstantly();

    }

    public void Freeze()
    {
        buttonComp.interactable = false;
    }
}
