/*
 * On Awake, sets an RtlText's content and logs the shaped text, the raw text, and the raw text
 * shaped directly, so the three can be compared.
 */
using UnityEngine;
using UPersian.Components;
using UPersian.Utils;

public class UPersianTextExample : MonoBehaviour {

    [SerializeField] private RtlText upText;
    // Use this for initialization
    void Awake () {
        upText.text = "سلام بدون نیاز به تغییر متن!";
        print(upText.text);
        print(upText.BaseText);
        print(upText.BaseText.RtlFix());
    }
}
