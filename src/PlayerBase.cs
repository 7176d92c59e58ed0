/*
 * Holds the player's combo input and coins, and defines which four-input sequences trigger a
 * special move. SetCombo writes each input into the slot for its beat, counted from the first
 * input's beat. Update clears the list once four slots are filled or a beat is skipped.
 * CheckSpecial compares the first four slots with each row of a table and switches to that row's
 * state on a match. A separate punch counter is cleared if no new punch restarts it within 1.25
 * beats.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerBase : BaseEntity {
    protected Conductor conductor;
    private ComboDisplay comboDisplay;
    [HideInInspector]
    public int punchCount = 0;
    [HideInInspector]
    public float punchComboTimer = 0;
    [HideInInspector]
    public float punchComboDissipateTime;
    [HideInInspector]
    public float tapTimer = 0;
    [HideInInspector]
    public int lastBeat;
    [HideInInspector]
    public int startBeat;
    /// <summary>
    /// Replaced in Start by the five-slot array from ResetComboList, so every index up to 4 exists.
    /// </summary>
    private string[] combo = new string[4];
    private int coins = 0;
    private Text coinCounter;
    public GameObject comboEffect;
    public AudioClip comboSound;
    private float punchComboBeatMultiplier = 1.25f; // 1 beat is too short often being the same beat
    public string inputSuffix = string.Empty;
    [HideInInspector]
    public int uppercutCounter;

    void Start() {
        conductor = GameObject.FindObjectOfType<Conductor>();
        comboDisplay = transform.FindChild("Combo UI").GetComponent<ComboDisplay>();
        // Keeps the player object, and its combo and coin state, alive across scene loads.
        DontDestroyOnLoad(gameObject);
        ResetComboList();
        coinCounter = transform.FindChild("StatusCanvas/CoinText").GetComponent<Text>();
        //Helper for combat timing
        float secondsPerBeat = 1f / (conductor.bpm / 60f);
        // At 120 bpm, one beat is 0.5 s, so a punch combo dissipates after 0.625 s.
        punchComboDissipateTime = secondsPerBeat * punchComboBeatMultiplier;
        //Load speech bubbles to make sure it is active when speech occurs
        Resources.Load("SpeechBubble");
        uppercutCounter = 0;
        this.maxHP = HP;
    }

    void Update() {
        // Punch combo dissipation
        if(punchCount != 0) {
            // A timer at or below zero is restarted before the countdown, so punchCount clears
            // only after a full dissipate time has passed.
            if(punchComboTimer <= 0) {
                punchComboTimer = punchComboDissipateTime;
            }
            punchComboTimer -= Time.deltaTime;
            if(punchComboTimer <= 0) {
                //Failed to complete combo on time
                punchCount = 0;
            }
        }

        // Separate update for timers specific to state machine
        tapTimer -= Time.deltaTime;

        if(conductor.isNewBeat()) {
            // The fourth slot being filled means a full sequence was entered, so the list starts
            // over on the next beat.
            if(combo[3] != string.Empty) {
                ResetComboList();
            }
            // startBeat 0 means no combo is in progress.
            if(startBeat != 0) { //To control hiccup at start of moveset
                try {
                    // Checks the slot for the previous beat. With startBeat 10 and inputs on beats
                    // 10 and 11, beat 13 checks slot 2, finds it empty and resets. When the index
                    // falls outside the array, the exception is swallowed and nothing changes.
                    if(combo[conductor.getExactBeat() - 1 - startBeat] == string.Empty) {
                        ResetComboList();
                    }
                } catch {
                    //Don't do anything
                }
            }
        }
    }

    public void SetCombo(string name) {
        int beatNum = conductor.getExactBeat();
        // A second input on the same beat resets the list, so that input starts a new combo at
        // slot 0.
        if(beatNum == lastBeat) {
            ResetComboList();
        }
        if(startBeat == 0) {
            startBeat = beatNum;
        }
        lastBeat = beatNum;
        // The slot is the beat offset from the combo start. Beat 12 with startBeat 10 writes slot
        // 2.
        combo[lastBeat - startBeat] = name;
        //Realign display
        comboDisplay.UpdateIcons();
    }

    public bool CheckSpecial() {
        // Each row lists four inputs followed by the state to change to when all four match.
        string[,] comboDict = new string[,] {
            {"Punch", "Punch", "Punch", "Jump", "SUppercut"},
            {"Kick", "Kick", "Kick", "Kick", "SJavimaki"},
            {"Punch", "Kick", "Punch", "Kick", "SCoolFlash"},
        };

        bool valid = true;
        for(int i = 0; i < comboDict.GetUpperBound(0) + 1; i++) {
            valid = true;
            for(int j = 0; j < 4; j++) {
                if(combo[j] != comboDict[i, j]) {
                    valid = false;
                }
            }

            if(valid) {
                AudioSource audio = GetComponent<AudioSource>();
                audio.clip = comboSound;
                audio.Play();
                GameObject effectObj = Instantiate(comboEffect);
                effectObj.transform.parent = transform;
                effectObj.transform.localPosition = new Vector3(0, 0, 10);
                if(comboDict[i, 4] == "SUppercut") {
                    uppercutCounter++;
                }
                Change(comboDict[i, 4]);
                return true;
            }
        }

        // Reached only when no row matched, so the value is false.
        return valid;
    }

    public string[] GetComboList() {
        return combo;
    }

    /// <summary>
    /// Allocates a new array instead of clearing the old one, so an array returned earlier by
    /// GetComboList keeps its entries.
    /// </summary>
    public void ResetComboList(string defaultVal = "") {
        combo = new string[5];
        for(int i = 0; i < combo.Length; i++) {
            combo[i] = defaultVal;
        }
        lastBeat = 0;
        startBeat = 0;
        comboDisplay.ClearIcons();
    }

    // Increment coin count
    public void AddCoin() {
        coins++;
        coinCounter.text = coins.ToString();
    }

    public void HalveCoins() {
        // Integer division rounds down: 7 coins become 3.
        coins /= 2;
        coinCounter.text = coins.ToString();
    }

    void OnTriggerEnter2D(Collider2D c) {
        // First, is it a hitbox?
        // Then, is it set off by the enemy layer?
        if(currentState == "Die")
            return;
        // Only colliders named "Hitbox" and tagged "Enemy" cause a hit. Nothing is handled while
        // dying.
        if(c.name == "Hitbox" && c.tag == "Enemy")
            GetHitTrigger(c.gameObject);
    }
}
