/*
 * Formats difficulty strings into the tooltip's five text fields and empties them again.
 */
using UnityEngine;
using TMPro;

public class DifficultyTooltip : MonoBehaviour
{
    public TMP_Text description, gold, dmgTaken, dmgDealt, items;
    public void SetTexts(string description, string gold, string dmgTaken, string dmgDealt, string items)
    {
        this.description.text = description;
        // An empty value skips its line and leaves whatever text it had; a gold value of "25"
        // becomes "25% a la obtencion de oro".
        if(gold != "")
            this.gold.text = gold + "% a la obtencion de oro";
        if (dmgDealt != "")
            this.dmgDealt.text = "Haras " + dmgDealt + "% de daño";
        if (dmgTaken != "")
            this.dmgTaken.text = "Los enemigos te haran " + dmgTaken + "% de daño";
        if (items != "")
            this.items.text = items + "% de aparicion de objetos raros";
    }

    /// <summary>
    /// Empties all five fields, so the next SetTexts starts from blank lines.
    /// </summary>
    public void ClearTexts()
    {
        description.text = "";
        gold.text = "";
        dmgDealt.text = "";
        dmgTaken.text = "";
        items.text = "";
    }

}
