/*
 * Spawns a skirmish's convicts. First come ConvictAI_Per_Player AI convicts recruited into each
 * human player's gang, then one body per player, switched to human control and recruited into that
 * player's own gang.
 */
using UnityEngine;
using RoboRyanTron.Unite2017.Variables;

public class PrisonInitializer_Skirmish : MonoBehaviour {

    public ObjectInAreaSpawner Spawner_ConvictAI;
    public IntReference ConvictAI_Per_Player;
    public GameMode GameMode;

    void Start()
    {
        for (int g = 0; g < GameMode.NumberOfConvicts; g++)
        {
            for (int i = 0; i < ConvictAI_Per_Player; i++)
            {
                // Vyrobím AI..
                GameObject newHuman = Spawner_ConvictAI.Spawn();
                //..a nahodim mu playera..
                Debug.Log(GameMode.Convicts[g]);
                newHuman.GetComponentInChildren<GangRecruitee>().RecruitToGangSimple(GameMode.Convicts[g]);
                
            }            
        }

        // The human bodies are spawned only after all AI recruits, and each is switched to human
        // control before it is recruited.
        for (int i = 0; i < GameMode.NumberOfConvicts; i++)
        {
            Debug.Log("spawnY: " + i);
            //..a nahodim mu playera..
            var recruiteeObject = Spawner_ConvictAI.Spawn();
            recruiteeObject.GetComponentInChildren<HumanOrAIControllable>().SwitchToHuman(GameMode.Convicts[i]);
            recruiteeObject.GetComponentInChildren<GangRecruitee>().RecruitToGangSimple(GameMode.Convicts[i]);
        }
    }
}
