/*
 * Fades the Light on this object up toward 1 or down to 0 each frame, depending on the day flag
 * set by SetDay and SetNight. It turns the child named "light" off on every object under "[Photon
 * Characters]" once day begins, and on once night has fully faded the light out. SetFog or
 * SetUnFog start a separate process that moves RenderSettings.fogEndDistance at 25 units per
 * second toward 17 or 500, then stops.
 */
using UnityEngine;

public class DayOfTime : MonoBehaviour
{
    private bool day = true;
    public float speed;

    public bool fog;

    private Light dlight;

    private bool flashLight;
    private bool _fogProcess;

    // Start is called before the first frame update
    void Start()
    {
        dlight = transform.GetComponent<Light>();
    }

    // Update is called once per frame
    void Update()
    {
        if(day){
            // The intensity can overshoot 1 by one step; e.g. 0.98 plus speed 0.5 times 0.05 s
            // gives 1.005.
            if(dlight.intensity < 1){
                dlight.intensity += speed * Time.deltaTime; 
            }
            // flashLight records that the character lights are on, so they are switched off only
            // once after day begins.
            if(flashLight){
                for(int i = 0; i < GameObject.Find("[Photon Characters]").transform.childCount; i++){
                    GameObject.Find("[Photon Characters]").transform.GetChild(i).Find("light").gameObject.SetActive(false);
                }
                flashLight = false;
            }
        }else{
            if(dlight.intensity > 0){
                dlight.intensity -= speed * Time.deltaTime; 
            }else if(!flashLight){
                for(int i = 0; i < GameObject.Find("[Photon Characters]").transform.childCount; i++){
                    GameObject.Find("[Photon Characters]").transform.GetChild(i).Find("light").gameObject.SetActive(true);
                }
                flashLight = true;
            }
        }

        if(_fogProcess){
            if(fog){
                if(RenderSettings.fogEndDistance > 17){
                    RenderSettings.fogEndDistance -= 25 * Time.deltaTime;
                }else{
                    _fogProcess = false;
                }
            }else{
                if(RenderSettings.fogEndDistance < 500){
                    RenderSettings.fogEndDistance += 25 * Time.deltaTime;
                }else{
                    _fogProcess = false;
                }
            }
        }
    }

    public void SetNight(){
        day = false;
    }

    public void SetDay(){
        day = true;
    }

    public void SetFog(){
        fog = true;
        // Fogging in starts from a clear 500, so reaching 17 takes (500 − 17) / 25 ≈ 19.3 seconds.
        RenderSettings.fogEndDistance = 500;
        _fogProcess = true;
    }   

    public void SetUnFog(){
        fog = false;
        _fogProcess = true;
    }

    public void EnableFog(){
        
    }
}
