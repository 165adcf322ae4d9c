/*
 * Shows LevelEngine's gameTime every frame as a localized hours:minutes:seconds label.
 */
using UnityEngine;
using UnityEngine.UI;

public class StatisticsGameTime : MonoBehaviour
{
    public Text gameTimeText;

    private LevelEngine engine;

    private float gameTime;

    private void Awake()
    {
        // The engine is cached in Awake so Update can use it from the first frame.
        engine = GameObject.Find("_ENGINE_").GetComponent<LevelEngine>();
    }
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        gameTime = engine.gameTime;

        // The float is cut to whole seconds before dividing. For example, 3725.4 gives 1 hour, 62
        // − 60 = 2 minutes and 5 seconds, shown as 1:02:05. Hours are not padded.
        int hours = (int)gameTime / 3600;
        int minutes = (int)gameTime / 60 - hours * 60;
        int seconds = (int)gameTime % 60;

        if (PlayerPrefs.GetString("Language", "English") == "Russian")
        {
            gameTimeText.text = "Время игры: " + string.Format("{0:0}:{1:00}:{2:00}", hours, minutes, seconds);
        }
        else if (PlayerPrefs.GetString("Language", "English") == "English")
        {
            gameTimeText.text = "Game time: " + string.Format("{0:0}:{1:00}:{2:00}", hours, minutes, seconds);
        }
    }
}
