/*
 * Shows a short message by setting its text, activating itself and firing the Animator's Show
 * trigger.
 */
using UnityEngine.UI;
using UnityEngine;

public class Toast : MonoBehaviour
{
    public Text text;

    public void ShowToast(string str)
    {
        text.text = str;
        gameObject.SetActive(true);
        GetComponent<Animator>().SetTrigger("Show");
    }
}
