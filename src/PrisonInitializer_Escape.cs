/*
 * Fills the prison with convicts through the spawner so that the total equals
 * ConvictAI_Count_Escape. It first spawns the AI-only convicts, which is the total minus the human
 * players, and then spawns one per human and switches that convict to human control with the
 * matching GameMode entry. For example, a total of 8 with 2 humans gives 6 AI spawns, then 2 human
 * ones.
 */
using RoboRyanTron.Unite2017.Variables;
using UnityEngine;

public class PrisonInitializer_Escape : MonoBehaviour {

    public ObjectInAreaSpawner Spawner_ConvictAI;
    public IntReference ConvictAI_Count_Escape;
    public GameMode GameMode;
    // Use this for initialization
    void Start () {

        for (int i = 0; i < ConvictAI_Count_Escape - GameMode.NumberOfConvicts; i++)
        {
            Spawner_ConvictAI.Spawn();
        }
        for (int i = 0; i < GameMode.NumberOfConvicts; i++)
        {
            // The parameterless Spawn counts against the spawner's MaxObjectsSpawned when that
            // limit is above zero.
            Spawner_ConvictAI.Spawn().GetComponentInChildren<HumanOrAIControllable>().SwitchToHuman(GameMode.Convicts[i]);
        }
    }
	
	// Update is called once per frame
	void Update () {
		
	}
}
