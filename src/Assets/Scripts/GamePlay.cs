/*
 * Runs one level of a memory game as a phase machine held in the shared VariableManger.Process
 * string. A fade-out sets "start", a four-second traffic-light countdown sets "gameplay", and
 * timed spawning of random cycle images then sets "remember". In that phase the player must tap
 * matching buttons in the shown order, which ColorChecker checks against shownCycle at index
 * rememberCounter. A fully correct sequence advances and saves the level, then fades and reloads
 * the scene; a wrong tap fades back to Main. A sound button cycles three settings and saves the
 * choice to a file.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System.IO;

public class GamePlay : MonoBehaviour {
    int rememberCounter = 0;
    /// <summary>
    /// Seconds until the next spawn; it is reset to 3 after each one, so the first cycle appears 3
    /// s into the gameplay phase.
    /// </summary>
    float timeToGenerateCycle = 3f;
    /// <summary>
    /// 1-based spawn count; spawning continues while it is at most _getCounter(level), which gives
    /// exactly that many cycles.
    /// </summary>
    int Counter = 1;
    /// <summary>
    /// Sprite names of spawned cycles in spawn order, e.g. c3, c7, c1; the player's taps must
    /// reproduce this list.
    /// </summary>
    public List<string> shownCycle = new List<string>();
    public GameObject[] traffic;
    public GameObject[] traffictext;
    public GameObject[] cycles;
    bool isgameOver = false;
    /// <summary>
    /// Countdown seconds: nothing changes from 4 to 2, light 1 shows from 2 to 1, light 2 from 1 to
    /// 0, and play begins below 0.
    /// </summary>
    float timeToStart = 4f;
    bool SwitchLevel = false;
  
    /// <summary>
    /// Set by the sound button so that music restarts once when the setting returns to 1.
    /// </summary>
    bool doOnce_music = false;
    public GameObject blackBackGround;
    public float alphaSpeed;

    string clickedCycle = string.Empty;
    bool doOnce_enableCycle = true;

    bool doOnce_activePointsMotion = true;
    bool doOnce_endlevel = true;

    bool doOnce_enableSound = true;

    bool enable_switching = false;

    Vector2 touchPosition;
    Vector2 cameraPosition;
    RaycastHit2D myhit;
    Vector2 oldScale;
    VariableManger myvar;
    /// <summary>
    /// Opacity of blackBackGround, shared by the opening fade-out in OnGUI and every later fade-in;
    /// it starts at 1 so the scene opens black.
    /// </summary>
    float alpha = 1f;
    bool enableAlpha = true;
    /// <summary>
    /// Name of the object hit when a touch began, read when it ends; "null" and empty mean nothing
    /// is pending.
    /// </summary>
    string clicked = string.Empty;
    /// <summary>
    /// Sprite names for sound settings 1, 2 and 3, indexed by setting minus 1.
    /// </summary>
    List<string> soundState = new List<string>();


    // Use this for initialization
    void Start () {
        myvar = GameObject.Find("varsystem").GetComponent<VariableManger>();

        soundState.Add("on");
        soundState.Add("mute1");
        soundState.Add("mute2");

        // soundSetting is text read from the settings file; int.Parse ignores its trailing line
        // ending. Setting 1 selects "on" and 3 selects "mute2".
        GameObject.Find("sound").GetComponent<Image>().sprite = Resources.Load<Sprite>(soundState[int.Parse(myvar.soundSetting)-1]);
       
        if (int.Parse(myvar.soundSetting) == 1)
        {
            GameObject.Find("music").GetComponent<AudioSource>().Play();
        }
       
    }
	
	// Update is called once per frame
	void Update () {
       
        // Process stays empty until the fade-out in OnGUI sets it to "start".
        if(myvar.Process == "start")
        {
            
            timeToStart -= Time.deltaTime;

            // Plays the start sound only on the first countdown frame, and only with setting 1.
            if(doOnce_enableSound)
            {

                if (int.Parse(myvar.soundSetting) == 1)
                {
                    GameObject.Find("startSound").GetComponent<AudioSource>().Play();
                }
                doOnce_enableSound = false;
            }

           
            if (timeToStart >= 1f && timeToStart < 2f)
            {
                traffic[0].SetActive(false);
                traffic[1].SetActive(true);
                traffictext[0].SetActive(false);
                traffictext[1].SetActive(true);

            }
            if(timeToStart >= 0f && timeToStart < 1f)
            {
                traffic[1].SetActive(false);
                traffic[2].SetActive(true);
                traffictext[1].SetActive(false);
                traffictext[2].SetActive(true);
            }
           
            // Switching Process to "gameplay" ends the countdown, because this block checks
            // Process on every frame.
            if(timeToStart < 0f)
            {
                traffic[2].SetActive(false);
                traffictext[2].SetActive(false);
                myvar.Process = "gameplay";
            }

        }


        if (myvar.Process == "gameplay") {

            timeToGenerateCycle -= Time.deltaTime;

            // The start and end markers move only while cycles spawn; the remember phase disables
            // them again.
            if (doOnce_activePointsMotion)
            {

                GameObject.Find("startpoint").GetComponent<itemsMotion>().enabled = true;
                GameObject.Find("endpoint").GetComponent<itemsMotion>().enabled = true;
                doOnce_activePointsMotion = false;

            }
            if (timeToGenerateCycle <= 0f)
            {
                // Example for level 1: _getCounter gives 3, so spawns happen at Counter 1, 2 and
                // 3. The fourth expiry, 3 s after the last spawn, moves to remember.
                if (Counter <= _getCounter(int.Parse(myvar.mylevel)))
                {
                    Counter += 1;
                    timeToGenerateCycle = 3f;
                    Initialization_RandomCycle(int.Parse(myvar.mylevel));
                }
                else
                {

                    // This runs once, because the phase changes right after it and this branch is
                    // not reached again.
                    GameObject.Find("help").SetActive(false);
                    myvar.Process = "remember";
                    
                }

            }
       
        }


        if (myvar.Process == "remember")
        {
            // Shows only as many answer buttons as there are possible sprites for this level, and
            // freezes the markers.
            if (doOnce_enableCycle)
            {

                enableCycleDependOnLevel(int.Parse(myvar.mylevel));
                GameObject.Find("startpoint").GetComponent<itemsMotion>().enabled = false;
                GameObject.Find("endpoint").GetComponent<itemsMotion>().enabled = false;
                doOnce_enableCycle = false;
            }

            // Taps are taken while shown cycles remain to be answered. Once rememberCounter equals
            // shownCycle.Count, or a wrong tap sets isgameOver, the else branch runs instead.
            if (rememberCounter <= (shownCycle.Count-1) && !isgameOver)
            {
                if (Input.touchCount != 0)
                {
                    if (Input.GetTouch(0).phase == TouchPhase.Began)
                    {
                        touchPosition = Input.GetTouch(0).position;
                        cameraPosition = Camera.main.transform.position;
                        myhit = Physics2D.Raycast(touchPosition, cameraPosition);

                        

                        if (myhit.collider != null)
                        {
                            // Answer buttons are recognised by a "c" in their name. The button
                            // grows by 30 while held, and oldScale keeps its size for restoring.
                            if (myhit.collider.name.Contains("c"))
                            {
                                if (int.Parse(myvar.soundSetting) != 3)
                                {
                                    GameObject.Find("click").GetComponent<AudioSource>().Play();
                                }
                                oldScale = myhit.collider.gameObject.GetComponent<RectTransform>().sizeDelta;

                                myhit.collider.gameObject.GetComponent<RectTransform>().sizeDelta = new Vector2(oldScale.x + 30, oldScale.y + 30);

                            }

                            clicked = myhit.collider.name;

                        }



                    }
                    if (Input.GetTouch(0).phase == TouchPhase.Ended)
                    {
                        // The answer is checked on release. The tapped object's name must equal
                        // the stored sprite name, e.g. button c3 matches entry c3.
                        if (clicked.Contains("c"))
                        {

                            GameObject.Find(clicked).GetComponent<RectTransform>().sizeDelta = oldScale;
                            ColorChecker(clicked, rememberCounter);

                            // "null" contains no "c", so a later release without a new tap is not
                            // counted again.
                            clicked = "null";

                            rememberCounter += 1;

                            

                        }



                    }
                }

            }
            else if(doOnce_endlevel)
            {
                // Reached once, after the last answer or after a wrong tap. EndLevel is skipped on
                // game over, because OnGUI handles that case.
                if (!isgameOver) {
                    EndLevel();
                }
                doOnce_endlevel = false;
            }

            // Set by EndLevel, which resets alpha to 0. The image is drawn at twice alpha, so it
            // is opaque by 0.5. At alpha 1 the scene reloads and keeps the new level in the
            // persistent VariableManger.
            if (SwitchLevel)
            {
                alpha += Time.deltaTime * alphaSpeed;
              
                blackBackGround.SetActive(true);
                blackBackGround.GetComponent<Image>().color = new Color(1, 1, 1, alpha*2);

                if (alpha >= 1f)
                {
                    // An empty Process stops every phase until the reloaded scene's fade-out sets
                    // "start" again.
                    myvar.Process = string.Empty;
                    SwitchLevel = false;
                    Application.LoadLevel(Application.loadedLevel);
                }
            }



            
            

        }

        // Checked in every phase for the sound and main buttons, which grow by 20 while held.
        if (Input.touchCount != 0)
        {
           
           
            if (Input.GetTouch(0).phase == TouchPhase.Began)
            {
                touchPosition = Input.GetTouch(0).position;
                cameraPosition = Camera.main.transform.position;
                myhit = Physics2D.Raycast(touchPosition, cameraPosition);

                if (myhit.collider != null)
                {
                    if (myhit.collider.name == "sound")
                    {
                        oldScale = myhit.collider.gameObject.GetComponent<RectTransform>().sizeDelta;
                        myhit.collider.gameObject.GetComponent<RectTransform>().sizeDelta = new Vector2(oldScale.x + 20, oldScale.y + 20);
                    }
                    if(myhit.collider.name == "main")
                    {

                       
                        oldScale = myhit.collider.gameObject.GetComponent<RectTransform>().sizeDelta;
                        myhit.collider.gameObject.GetComponent<RectTransform>().sizeDelta = new Vector2(oldScale.x + 20, oldScale.y + 20);
                    }
                    clicked = myhit.collider.gameObject.name;    
                }
            }


            if(Input.GetTouch(0).phase == TouchPhase.Ended)
            {
                if(clicked == "sound")
                {

                  
                    GameObject.Find("sound").GetComponent<RectTransform>().sizeDelta = oldScale;

                    
                    // Cycles the setting 1, 2, 3, 1. Setting 1 plays music and clicks, 2 keeps
                    // clicks but silences music, and 3 silences both.
                    int SoundValue = int.Parse(myvar.soundSetting);
                    SoundValue+=1;

                

                    if (SoundValue > 3) { SoundValue = 1; }

                    // Overwrites setting.ascr with a line such as setting:2; StartUp reads only
                    // the part after the colon.
                    StreamWriter setSound = File.CreateText(Application.persistentDataPath + "/setting.ascr");

                    setSound.WriteLine("setting:" + SoundValue.ToString());

                    setSound.Close();

                    myvar.soundSetting = SoundValue.ToString();
                    GameObject.Find("sound").GetComponent<Image>().sprite = Resources.Load<Sprite>(soundState[SoundValue - 1]);

                    
                    doOnce_music = true;

                    clicked = string.Empty;
                }

                if(clicked == "main")
                {
                    GameObject.Find("main").GetComponent<RectTransform>().sizeDelta = oldScale;
                    // OnGUI then fades blackBackGround in and loads Main; isfirsttime "no" lets
                    // the menu offer Continue.
                    enable_switching = true;
                    blackBackGround.SetActive(true);
                    myvar.isfirsttime = "no";
                    myvar.Process = string.Empty;
                    clicked = string.Empty;
                }
            }
        }


        // Checked every frame, so any setting other than 1 keeps the music stopped.
        if (int.Parse(myvar.soundSetting) != 1)
        {

            GameObject.Find("music").GetComponent<AudioSource>().Stop();

        }

        // Restarts the music once when the button switches back to setting 1.
        if (int.Parse(myvar.soundSetting) == 1 && doOnce_music)
        {
            GameObject.Find("music").GetComponent<AudioSource>().Play();

            doOnce_music = false;

        }

        // Refreshed every frame from the shared level string.
        GameObject.Find("level").GetComponent<Text>().text = myvar.mylevel;
    }

    /// <summary>
    /// Spawns one cycle at startpoint under Canvas with a random sprite and records its name. level
    /// / 3 is integer division, so Ceil has no effect and mod equals level % 3 for positive levels.
    /// Mod 1 picks from c1–c4, mod 2 from c1–c8 and mod 0 from c1–c12, because Random.Range with
    /// ints excludes its maximum. Example: level 5 gives r 1 and mod 2, so a name from c1 to c8.
    /// </summary>
    void Initialization_RandomCycle(int level)
    {

        int r = (int)Mathf.Ceil(level / 3);
        int mod = Mathf.Abs(level - r * 3);
        switch (mod)
        {
            case 0:


                string row1 = "c" + Random.Range(1, 13).ToString();

                GameObject cell = Instantiate(Resources.Load<GameObject>("cycle"));
                cell.transform.SetParent(GameObject.Find("Canvas").transform);

                cell.name = "cycle";
                cell.GetComponent<RectTransform>().anchoredPosition = GameObject.Find("startpoint").GetComponent<RectTransform>().anchoredPosition;
                cell.transform.localScale = Vector3.one;
                Sprite row1cycle = Resources.Load<Sprite>(row1);
                cell.GetComponent<Image>().sprite = row1cycle;
                shownCycle.Add(row1);

                break;

            case 1:

                string row2 = "c" + Random.Range(1, 5).ToString();

                GameObject row2cell = Instantiate(Resources.Load<GameObject>("cycle"));
                row2cell.transform.SetParent(GameObject.Find("Canvas").transform);

                row2cell.name = "cycle";
                row2cell.GetComponent<RectTransform>().anchoredPosition = GameObject.Find("startpoint").GetComponent<RectTransform>().anchoredPosition;
                row2cell.transform.localScale = Vector3.one;
                Sprite row2cycle = Resources.Load<Sprite>(row2);
                row2cell.GetComponent<Image>().sprite = row2cycle;
                shownCycle.Add(row2);

                break;

            case 2:

                string row3 = "c" + Random.Range(1, 9).ToString();

                GameObject row3cell = Instantiate(Resources.Load<GameObject>("cycle"));
                row3cell.transform.SetParent(GameObject.Find("Canvas").transform);

                row3cell.name = "cycle";
                row3cell.GetComponent<RectTransform>().anchoredPosition = GameObject.Find("startpoint").GetComponent<RectTransform>().anchoredPosition;
                row3cell.transform.localScale = Vector3.one;
                Sprite row3cycle = Resources.Load<Sprite>(row3);
                row3cell.GetComponent<Image>().sprite = row3cycle;
                shownCycle.Add(row3);

                break;

        }
        
    }

    /// <summary>
    /// Returns how many cycles a level shows, which is 3 + (level − 1) / 3 in integer steps. Levels
    /// 1–3 give 3, 4–6 give 4 and 7–9 give 5. Multiples of 3 are recomputed from level − 1, so
    /// level 3 gives 3 rather than 4.
    /// </summary>
    static int _getCounter(int level)
    {
        int r = (int)Mathf.Ceil(level / 3);
        int mod = level - r * 3;

        if (mod == 0)
        {
            r = (int)Mathf.Ceil((level - 1) / 3);
        }
        int final = 3 + r;
        return final;
    }

    /// <summary>
    /// Activates the first 4, 8 or 12 answer buttons when level % 3 is 1, 2 or 0, matching the
    /// sprite ranges used when spawning. The default case needs cycles to hold at least 12 entries.
    /// </summary>
    void enableCycleDependOnLevel(int level)
    {
        int r = (int)Mathf.Ceil(level / 3);
        int mod = Mathf.Abs(level - 3 * r);

        switch (mod)
        {
            case 1:
                
                        for (int i = 0; i <= 3; i++)
                        {
                            cycles[i].SetActive(true);
                        }

                break;
            case 2:
                 for (int i = 0; i <= 7; i++)
                        {
                            cycles[i].SetActive(true);
                        }
                    
                break;
            default:
                    for (int i = 0; i <= 11; i++)
                        {
                            cycles[i].SetActive(true);
                        }

                break;
        }
       
    }

    /// <summary>
    /// Compares a tapped name with the num-th shown cycle and shows a true or false mark at
    /// ansposition. A wrong answer also clears Process, which ends the remember phase. It sets
    /// isgameOver as well, so OnGUI fades blackBackGround in and returns to Main.
    /// </summary>
    void ColorChecker(string tocheck,int num)
    {

        if (tocheck == shownCycle[num])
        {

            GameObject tcell = Instantiate(Resources.Load<GameObject>("ans"));
            tcell.transform.SetParent(GameObject.Find("Canvas").transform);

            tcell.name = "true";
            tcell.transform.localScale = Vector3.one;
            tcell.GetComponent<RectTransform>().anchoredPosition = GameObject.Find("ansposition").GetComponent<RectTransform>().anchoredPosition;
            Sprite tccycle = Resources.Load<Sprite>("true");
            tcell.GetComponent<Image>().sprite = tccycle;

        }else{

            GameObject fcell = Instantiate(Resources.Load<GameObject>("ans"));
            fcell.transform.SetParent(GameObject.Find("Canvas").transform);

            fcell.name = "false";

            fcell.transform.localScale = Vector3.one;
            fcell.GetComponent<RectTransform>().anchoredPosition = GameObject.Find("ansposition").GetComponent<RectTransform>().anchoredPosition;
            Sprite fccycle = Resources.Load<Sprite>("false");
            fcell.GetComponent<Image>().sprite = fccycle;

            myvar.isfirsttime = "no";
            myvar.Process = string.Empty;
            blackBackGround.SetActive(true);
            isgameOver = true;
           
        }

    }

    /// <summary>
    /// Advances the shared level by one, may request an ad, saves progress, then starts the reload
    /// fade in Update.
    /// </summary>
    void EndLevel()
    {
        
        int getnextLevel = int.Parse(myvar.mylevel);

        int tomyLevel = getnextLevel + 1;

        myvar.mylevel = tomyLevel.ToString();


        // enable ads

        if (getnextLevel % 2 == 1)
        {

            // Requested after finishing an odd level, e.g. levels 1 and 3 but not 2.
            GameObject.Find("ads").GetComponent<AdsController>().ShowVideo();
        }
        

        // save game

        string getLevel = File.ReadAllText(Application.persistentDataPath + "/saved.ascr");

        // saved.ascr holds a line such as level:5, and the part after the colon is parsed. The
        // file is only overwritten when the new level is higher, so finishing level 2 after a new
        // game keeps a saved 5.
        int getlastSave = int.Parse(getLevel.Split(':')[1]);

        if(tomyLevel > getlastSave)
        {

            StreamWriter saveCurrentLevel = File.CreateText(Application.persistentDataPath + "/saved.ascr");
            saveCurrentLevel.WriteLine("level:" + myvar.mylevel);
            saveCurrentLevel.Close();
        }


        // alpha restarts at 0 for the SwitchLevel fade in Update.
        alpha = 0f;
        
        SwitchLevel = true;

    }

    /// <summary>
    /// Drives three fades of blackBackGround. Unity can call OnGUI several times per frame, and
    /// each call advances alpha by Time.deltaTime * alphaSpeed.
    /// </summary>
    void OnGUI()
    {
        // Opening fade: alpha runs from 1 to 0, then the overlay hides and the countdown phase
        // starts.
        if (enableAlpha)
        {
            alpha -= Time.deltaTime * alphaSpeed;
            blackBackGround.GetComponent<Image>().color = new Color(1, 1, 1, alpha);

            if (alpha <= 0)
            {
                enableAlpha = false;
                blackBackGround.SetActive(false);
                myvar.Process = "start";
            }
        }

        // Fade to Main after the main button is tapped; it requires blackBackGround to be active,
        // which that button sets.
        if(enable_switching && blackBackGround.activeInHierarchy)
        {
            alpha += Time.deltaTime * alphaSpeed;
            blackBackGround.GetComponent<Image>().color = new Color(1, 1, 1, alpha);

            if (alpha >= 1f)
            {
                
                Application.LoadLevel("Main");
                
            }
        }

        // Game-over fade, with alpha starting near 0 where the opening fade left it. An odd
        // current level requests an interstitial before Main loads.
        if(isgameOver && blackBackGround.activeInHierarchy)
        {
            alpha += Time.deltaTime * alphaSpeed;
            blackBackGround.GetComponent<Image>().color = new Color(1, 1, 1, alpha);

            if(alpha >= 1f)
            {
                int AdsChecker = int.Parse(GameObject.Find("varsystem").GetComponent<VariableManger>().mylevel);
                if (AdsChecker % 2 == 1)
                {

                    GameObject.Find("ads").GetComponent<AdsController>().ShowVideo();
                }

                alpha = 0;
                Application.LoadLevel("Main");
            }
        }


    }

   
}
