/*
 * Crossfades the level's music between a waiting track and three attack tracks. Each Set method
 * starts its AudioSource, records the choice in music and raises _process. Each frame Update moves
 * volumes toward that track's target and clears _process once the target is reached. SetAttack
 * picks the attack track from the current wave of the LevelEngine that Start caches from the same
 * object.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelAudioEngine : MonoBehaviour {

    /// <summary>
    /// Selects which fade Update performs; attack1 to attack3 go with the attack, attack2 and
    /// attack3 sources.
    /// </summary>
    public enum Music {
        waiting,
        attack1,
        attack2,
        attack3

    }

    public Music music;
    public AudioSource waiting;
    public AudioSource attack;
    public AudioSource attack2;
    public AudioSource attack3;

    /// <summary>
    /// True while a fade started by a Set method is still running; Update changes volumes only
    /// while it is set.
    /// </summary>
    private bool _process;
    LevelEngine engine;

    // Use this for initialization
    void Start() {
        // SetAttack reads currWave through this reference, so Start must run before SetAttack is
        // called.
        engine = transform.GetComponent<LevelEngine>();
    }
	
    // Update is called once per frame
    void Update() {
        
        // Fading runs only when the Music preference is 1, the default when unset. Otherwise
        // volumes stay put and _process stays true, so a pending fade resumes if the preference
        // returns to 1.
        if(PlayerPrefs.GetInt("Music",1) == 1){
            if (music == Music.waiting) {
                if (_process) {
                    // Waiting rises at 0.3 per second and each attack track falls at 0.2 per
                    // second. AudioSource.volume is clamped to 0..1, which lets this condition
                    // end. From an attack at 0.45 and waiting at 0, the attack is silent after
                    // 2.25 s and waiting is full after about 3.3 s.
                    if (waiting.volume < 1 || attack.volume > 0 || attack2.volume > 0 || attack3.volume > 0) {
                        waiting.volume += 0.3f * Time.deltaTime;
                        attack.volume -= 0.2f * Time.deltaTime;
                        attack2.volume -= 0.2f * Time.deltaTime;
                        attack3.volume -= 0.2f * Time.deltaTime;
                    }
                    else {
                        // Attack sources are stopped only once silent, so they fade out rather
                        // than cut off.
                        attack.Stop();
                        attack2.Stop();
                        attack3.Stop();
                        _process = false;
                    }
                }
            }
            else if (music == Music.attack1) {
                if (_process) {
                    // Waiting fades to zero while the chosen attack track rises to 0.45. The
                    // waiting source keeps playing at zero volume, and the other attack sources
                    // are not adjusted.
                    if (waiting.volume > 0 || attack.volume < 0.45f) {
                        waiting.volume -= 0.3f * Time.deltaTime;
                        // The 0.45 target is checked before each step, so the volume can overshoot
                        // slightly: at 0.44 with a 0.1 s frame it ends at 0.46.
                        if (attack.volume < 0.45f) {
                            attack.volume += 0.2f * Time.deltaTime;
                        }
                    }
                    else {
                        _process = false;
                    }
                }
            }
            else if (music == Music.attack2) {
                if (_process) {
                    if (waiting.volume > 0 || attack2.volume < 0.45f) {
                        waiting.volume -= 0.3f * Time.deltaTime;
                        if (attack2.volume < 0.45f) {
                            attack2.volume += 0.2f * Time.deltaTime;
                        }
                    }
                    else {
                        _process = false;
                    }
                }
            }
            else if (music == Music.attack3) {
                if (_process) {
                    if (waiting.volume > 0 || attack3.volume < 0.45f) {
                        waiting.volume -= 0.3f * Time.deltaTime;
                        if (attack3.volume < 0.45f) {
                            attack3.volume += 0.2f * Time.deltaTime;
                        }
                    }
                    else {
                        _process = false;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Starts the waiting track and begins the fade back to it; Update stops the attack tracks once
    /// they are silent.
    /// </summary>
    public void SetWaiting() {
        waiting.Play();
        music = Music.waiting;
        _process = true;
    }

    /// <summary>
    /// Maps waves 1 to 50 to one of the three attack tracks; for example wave 4 plays attack3 and
    /// wave 5 plays attack2. For any other wave nothing plays, and music and _process keep their
    /// values.
    /// </summary>
    public void SetAttack() {
        if (engine.currWave == 1) {
            SetAttack1();
        }
        else if (engine.currWave == 2) {
            SetAttack2();
        }
        else if (engine.currWave == 3) {
            SetAttack1();
        }
        else if (engine.currWave == 4) {
            SetAttack3();
        }
        else if (engine.currWave == 5) {
            SetAttack2();
        }
        else if (engine.currWave == 6) {
            SetAttack1();
        }
        else if (engine.currWave == 7) {
            SetAttack3();
        }
        else if (engine.currWave == 8) {
            SetAttack2();
        }
        else if (engine.currWave == 9) {
            SetAttack1();
        }
        else if (engine.currWave == 10) {
            SetAttack3();
        }
        else if (engine.currWave == 11) {
            SetAttack2();
        }
        else if (engine.currWave == 12) {
            SetAttack1();
        }
        else if (engine.currWave == 13) {
            SetAttack2();
        }
        else if (engine.currWave == 14) {
            SetAttack3();
        }
        else if (engine.currWave == 15) {
            SetAttack1();
        }
        else if (engine.currWave == 16) {
            SetAttack3();
        }
        else if (engine.currWave == 17) {
            SetAttack2();
        }
        else if (engine.currWave == 18) {
            SetAttack1();
        }
        else if (engine.currWave == 19) {
            SetAttack3();
        }
        else if (engine.currWave == 20) {
            SetAttack1();
        }
        else if (engine.currWave == 21) {
            SetAttack2();
        }
        else if (engine.currWave == 22) {
            SetAttack1();
        }
        else if (engine.currWave == 23) {
            SetAttack2();
        }
        else if (engine.currWave == 24) {
            SetAttack3();
        }
        else if (engine.currWave == 25) {
            SetAttack1();
        }
        else if (engine.currWave == 26) {
            SetAttack2();
        }
        else if (engine.currWave == 27) {
            SetAttack3();
        }
        else if (engine.currWave == 28) {
            SetAttack1();
        }
        else if (engine.currWave == 29) {
            SetAttack3();
        }
        else if (engine.currWave == 30) {
            SetAttack1();
        }
        else if (engine.currWave == 31) {
            SetAttack2();
        }
        else if (engine.currWave == 32) {
            SetAttack3();
        }
        else if (engine.currWave == 33) {
            SetAttack1();
        }
        else if (engine.currWave == 34) {
            SetAttack2();
        }
        else if (engine.currWave == 35) {
            SetAttack3();
        }
        else if (engine.currWave == 36) {
            SetAttack2();
        }
        else if (engine.currWave == 37) {
            SetAttack1();
        }
        else if (engine.currWave == 38) {
            SetAttack2();
        }
        else if (engine.currWave == 39) {
            SetAttack3();
        }
        else if (engine.currWave == 40) {
            SetAttack1();
        }
        else if (engine.currWave == 41) {
            SetAttack2();
        }
        else if (engine.currWave == 42) {
            SetAttack3();
        }
        else if (engine.currWave == 43) {
            SetAttack1();
        }
        else if (engine.currWave == 44) {
            SetAttack2();
        }
        else if (engine.currWave == 45) {
            SetAttack3();
        }
        else if (engine.currWave == 46) {
            SetAttack1();
        }
        else if (engine.currWave == 47) {
            SetAttack2();
        }
        else if (engine.currWave == 48) {
            SetAttack3();
        }
        else if (engine.currWave == 49) {
            SetAttack1();
        }
        else if (engine.currWave == 50) {
            SetAttack2();
        }
    }
    /// <summary>
    /// The volume rises in Update from whatever level the source already had.
    /// </summary>
    public void SetAttack1() {
        attack.Play();
        music = Music.attack1;
        _process = true;
    }

    public void SetAttack2() {
        attack2.Play();
        music = Music.attack2;
        _process = true;
    }

    public void SetAttack3() {
        attack3.Play();
        music = Music.attack3;
        _process = true;
    }
}
