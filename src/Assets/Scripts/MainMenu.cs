/*
 * Drives the main menu. After an opening countdown it shows New Game, plus Continue when a save
 * exists. Either button sets the shared level and fades the shading image in before loading the
 * Colourful scene. A sound button cycles the three sound settings, saves the choice to
 * setting.ascr, and starts or stops the music only when the setting changes. Level and settings
 * live in the persistent VariableManger that StartUp fills.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.IO;

    public class MainMenu : MonoBehaviour {

    public GameObject NewGamebt;
    public GameObject Continuebt;
    /// <summary>
    /// Full-screen image used for fades; Awake finds it, so it is ready before Start or any button
    /// call.
    /// </summary>
    UnityEngine.UI.Image alphaImage;
    public float alphaSpeed;

    bool enable_switchingLevel = false;
    float alpha = 1f;
    bool enable_enterMain = true;
   


    Sprite soundTexture;

    bool doOnce_backgroundsound = false;
   
    Vector2 touchPosition;
    Vector2 cameraPosition;
    RaycastHit2D myhit;
    Vector2 oldScale;
    string clicked;

    VariableManger myvar;

    List<string> soundState = new List<string>();
   


    private void Awake()
    {
        alphaImage = GameObject.Find("shading").GetComponent<UnityEngine.UI.Image>();
    }

    // Use this for initialization
    void Start () {

        myvar = GameObject.Find("varsystem").GetComponent<VariableManger>();

        soundState.Add("on");
        soundState.Add("mute1");
        soundState.Add("mute2");


        GameObject.Find("sound").GetComponent<Image>().sprite = Resources.Load<Sprite>(soundState[int.Parse(myvar.soundSetting)-1]);

        


            if (int.Parse(myvar.soundSetting) == 1)
            {
                GameObject.Find("music").GetComponent<AudioSource>().Play();
            }


    }
	
	// Update is called once per frame
	void Update () {
        if (enable_enterMain)
        {
            alpha -= Time.deltaTime * alphaSpeed;
            alphaImage.color = new Color(1, 1, 1, alpha);
            // The shading object is hidden on every countdown frame; alpha still counts down from
            // 1 and times when the buttons appear.
            alphaImage.transform.gameObject.SetActive(false);

            if (alpha <= 0)
            {

                enable_enterMain = false;


                // isfirsttime is "yes" only when StartUp found no saved.ascr, so Continue would
                // have nothing to load.
                if (myvar.isfirsttime == "yes")
                {

                    NewGamebt.SetActive(true);

                }
                else
                {

                    NewGamebt.SetActive(true);
                    Continuebt.SetActive(true);
                }

                

            }
        }

        // Set by NewGame or ContinueGame; alpha rises from about 0, and the game scene loads when
        // it reaches 1.
        if(!enable_enterMain && enable_switchingLevel)
        {
            alpha += Time.deltaTime * alphaSpeed;
            alphaImage.color = new Color(1, 1, 1, alpha);
            if (alpha >= 1f)
            {
                Application.LoadLevel("Colourful");
            }
        }
        

       

        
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
                        oldScale = GameObject.Find("sound").GetComponent<RectTransform>().sizeDelta;
                        GameObject.Find("sound").GetComponent<RectTransform>().sizeDelta = new Vector2(oldScale.x + 20, oldScale.y + 20);
                    }
                    clicked = myhit.collider.gameObject.name;
                }
            }

            if(Input.GetTouch(0).phase == TouchPhase.Ended)
            {
                if (clicked == "sound")
                {


                    GameObject.Find("sound").GetComponent<RectTransform>().sizeDelta = oldScale;

                    int SoundValue = int.Parse(myvar.soundSetting);
                    SoundValue += 1;



                    // Same cycle as on the game screen: 1 gives music and clicks, 2 clicks only, 3
                    // silence. For example, 3 wraps back to 1.
                    if (SoundValue > 3) { SoundValue = 1; }

                    StreamWriter setSound = File.CreateText(Application.persistentDataPath + "/setting.ascr");

                    setSound.WriteLine("setting:" + SoundValue.ToString());

                    setSound.Close();

                    myvar.soundSetting = SoundValue.ToString();
                    GameObject.Find("sound").GetComponent<Image>().sprite = Resources.Load<Sprite>(soundState[SoundValue - 1]);


                    // This flag makes the music change only on a toggle, not on every frame.
                    doOnce_backgroundsound = true;

                    clicked = string.Empty;

                }

            }
        }

        if (int.Parse(myvar.soundSetting) !=1 && doOnce_backgroundsound)
        {
            GameObject.Find("music").GetComponent<AudioSource>().Stop();

            doOnce_backgroundsound = false;
        }

        if (int.Parse(myvar.soundSetting) == 1 && doOnce_backgroundsound)
        {
            GameObject.Find("music").GetComponent<AudioSource>().Play();

            doOnce_backgroundsound = false;
        }
        
    }

   

    /// <summary>
    /// Starts from level 1. Only a first run creates saved.ascr with level:1; an existing save is
    /// kept, and the game overwrites it only with a higher level.
    /// </summary>
    public void NewGame()
    {

        if (int.Parse(myvar.soundSetting) != 3)
        {
            GameObject.Find("click").GetComponent<AudioSource>().Play();
        }
        alphaImage.transform.gameObject.SetActive(true);
        myvar.mylevel = "1";
        enable_switchingLevel = true;
        if (myvar.isfirsttime == "yes")
        {

            StreamWriter saveCurrentLevel = File.CreateText(Application.persistentDataPath + "/saved.ascr");
            saveCurrentLevel.WriteLine("level:1");
            saveCurrentLevel.Close();
        }




    }

    /// <summary>
    /// Loads the text after the colon in saved.ascr. For example, level:4 gives "4" plus the line
    /// ending, which int.Parse later ignores.
    /// </summary>
    public void ContinueGame()
    {
        if (int.Parse(myvar.soundSetting) != 3)
        {
            GameObject.Find("click").GetComponent<AudioSource>().Play();
        }

        string loadPlayerlevel = File.ReadAllText(Application.persistentDataPath +"/saved.ascr");

        myvar.mylevel = loadPlayerlevel.Split(':')[1];

        alphaImage.transform.gameObject.SetActive(true);
        enable_switchingLevel = true;

    }
 
}
