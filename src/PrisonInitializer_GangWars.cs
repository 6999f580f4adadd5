/*
 * Populates a gang-war match with convicts. For every human player it first spawns
 * ConvictAI_Per_Player AI convicts recruited into that player's gang. It then spawns one more
 * convict per player, switches it to that player's human control and recruits it into the same
 * gang. With 2 players and 3 per player, 8 convicts are spawned: 6 AI and 2 human.
 */
using UnityEngine;
using RoboRyanTron.Unite2017.Variables;

public class PrisonInitializer_GangWars : MonoBehaviour {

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
                newHuman.GetComponentInChildren<GangRecruitee>().RecruitToGangSimple(GameMode.Convicts[g]); 
                
            }            
        }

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
