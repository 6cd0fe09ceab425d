/*
 * Shared string state (level, first-run flag, phase, sound setting) kept across scene loads.
 */
using UnityEngine;



public class VariableManger : MonoBehaviour {
    public string isfirsttime;
    public string mylevel;
    public string Process;
    
    public string soundSetting;

    private void Awake()
    {
        DontDestroyOnLoad(this);
    }
    

    
}
