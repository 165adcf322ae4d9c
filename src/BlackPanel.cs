/*
 * Once active, hides the hint and fades the image by lowering targColor's alpha at speed per
 * second. It disables its own object when the image's alpha reaches zero.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
public class BlackPanel : MonoBehaviour {
    public bool active;
    public Image image;
    public Color targColor;
    public float speed;
    public GameObject hint;
    void Start () {
    }
    void Update () {
        if(active){
            if(hint){
                hint.gameObject.SetActive(false);
            }
            if(image.color.a>0){
                targColor.a -= speed*Time.deltaTime;
                image.color = targColor;
            }else gameObject.SetActive(false);
        }
    }
}
