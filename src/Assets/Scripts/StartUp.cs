/*
 * Plays the opening animation and loads saved state before the menu appears. Start reads
 * saved.ascr and setting.ascr into the persistent VariableManger, and creates the settings file
 * with sound 1 when it is absent. Update widens the set element until it reaches 300 units, then
 * fades the shading image to opaque and loads Main.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System.IO;
using UnityEngine.UI;

public class StartUp : MonoBehaviour {
    GameObject setup;
    Vector2 setupscale;
    public float ScaleSpeed;
    Vector2 rePosition;
    float oldPosx;
    float newPosx;
    float rePositionSpeed;
    float alpha = 0f;
    public float alphaSpeed;
    UnityEngine.UI.Image alphaImage;

    VariableManger myvar;

    private void Awake()
    {
        alphaImage = GameObject.Find("shading").GetComponent<UnityEngine.UI.Image>();
        // Starts fully transparent so the fade in Update begins from 0.
        alphaImage.color = new Color(1, 1, 1, 0);

    }


    // Use this for initialization
    void Start () {
        setup = GameObject.Find("set");
        setupscale = setup.GetComponent<RectTransform>().sizeDelta;
        rePosition = setup.GetComponent<RectTransform>().anchoredPosition;




        myvar = GameObject.Find("varsystem").GetComponent<VariableManger>();


        if (File.Exists(Application.persistentDataPath + "/saved.ascr"))
        {

            myvar.isfirsttime = "no";

            string getLevel = File.ReadAllText(Application.persistentDataPath + "/saved.ascr");
            myvar.mylevel = getLevel.Split(':')[1];
        }
        else
        {
            myvar.isfirsttime = "yes";
        }


        if (File.Exists(Application.persistentDataPath + "/setting.ascr"))
        {

            string getnum = File.ReadAllText(Application.persistentDataPath + "/setting.ascr");

            // Only the text after the colon is used, so the sound: prefix written below and the
            // setting: prefix written by the sound buttons read the same way.
            myvar.soundSetting = getnum.Split(':')[1];


        }
        else
        {

            StreamWriter createsaveAudio = File.CreateText(Application.persistentDataPath + "/setting.ascr");
            createsaveAudio.WriteLine("sound:1");

            createsaveAudio.Close();

            myvar.soundSetting = "1";
        }


    }
	
	// Update is called once per frame
	void Update () {
		if(setupscale.x < 300)
        {
            oldPosx = setupscale.x;

            setupscale.x += Time.deltaTime * ScaleSpeed;


            newPosx = setupscale.x;

            // Moves the element right by half of each frame's width gain; for example, growing 10
            // units shifts it 5.
            rePositionSpeed =  Mathf.Abs(newPosx - oldPosx)/2;

            rePosition.x += rePositionSpeed;

            setup.GetComponent<RectTransform>().sizeDelta = setupscale;

            setup.GetComponent<RectTransform>().anchoredPosition = rePosition;
        }else
        {
            alpha += Time.deltaTime * alphaSpeed;
            alphaImage.color = new Color(1, 1, 1, alpha);
            if (alpha >= 1) { Application.LoadLevel("Main"); }
        }
    

    }
}
