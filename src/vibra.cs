/*
 * Provides a vibration component that other code reaches through the static Plugin property or by
 * finding it on "_ENGINE_". It also defines a plyBlox action block that calls it with the block's
 * Time value.
 */
using plyBloxKit;
using UnityEngine;

public class vibra : MonoBehaviour
{
    [Space(5)]
    public bool debug;

    /// <summary>
    /// Awake sets this to the latest instance; until then, Plugin logs an error and returns null.
    /// </summary>
    public static vibra _instance = null;

    public bool prefSetting = true;

    public string prefName = "Vibration";

    public static vibra Plugin
    {
        get
        {
            if(_instance == null) Debug.LogError("[Vibra] Vibration error!");
            return _instance;
        }
    }

    private void Awake() { _instance = this; }

    public void Vibraton()
    {
        if(prefSetting)
        {
            // With prefSetting on, vibration happens only when the saved value under prefName is
            // 1, and a missing key reads as 1, so vibration stays on until it is turned off.
            if(PlayerPrefs.GetInt(prefName, 1) == 1)
            {
                Vibration.Vibrate(65L);
            }
        }
        else
        {
            Vibration.Vibrate(65L);
        }
        if(debug) Debug.Log("[Vibra] Vibrate");
    }

    public void Vibrat(int time)
    {
        // Widened to long for Vibration.Vibrate, then passed through the same preference check as
        // Vibraton.
        long _time = time;

        if (prefSetting)
        {
            if (PlayerPrefs.GetInt(prefName, 1) == 1)
            {
                Vibration.Vibrate(_time);
            }
        }
        else
        {
            Vibration.Vibrate(_time);
        }
    }
}

[plyBlock("CustomBlocks", "Mobile", "Vibrate", BlockType.Action, ShowName = "<b>Vibrate</b> ", Description = "Execute the Handheld.Vibrate function from Unity. This only work on mobile devices.")]
public class VibrationBlock : plyBlock
{
    [plyBlockField("Time", Name="| time: ", Description = "The target photonView where the RPC is going to be called.", ShowName = true, ShowValue = true, DefaultObject = typeof(Int_Value), SubName = "Time - milliseconds")]
    public Int_Value times;

    public override BlockReturn Run(BlockReturn param)
    {
        GameObject.Find("_ENGINE_").GetComponent<vibra>().Vibrat(times.RunAndGetInt());

        return param;
    }
}
