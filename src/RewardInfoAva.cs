/*
 * Shows a reward's sprite and amount, and hides the whole object when the sprite is null. An
 * amount of -1 leaves the amount text blank.
 */
using UnityEngine;
using UnityEngine.UI;

public class RewardInfoAva : MonoBehaviour
{
    public Image ava;
    public Text amountTxt;
    public void SetupAva(Sprite sprite, int amount)
    {
        if (sprite != null)
        {
            gameObject.SetActive(true);
            ava.sprite = sprite;
            if (amount != -1)
            {
                amountTxt.text = amount + string.Empty;
            }
            else {
                amountTxt.text = string.Empty;
            }
        }
        else
        {
            gameObject.SetActive(false);
        }
    }
}
