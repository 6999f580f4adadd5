/*
 * Sets up a hunt match in three steps. It tops up AI convicts so that convict bodies total
 * ConvictAI_Count_Hunt, and gives each convict player and each cop player a spawned body under
 * human control. It then destroys random chairs until ChairsCount remain.
 */
using UnityEngine;
using RoboRyanTron.Unite2017.Variables;

public class PrisonInitializer_Hunt : MonoBehaviour {

    public ObjectInAreaSpawner Spawner_ConvictAI;
    public IntReference ConvictAI_Count_Hunt;
    public ObjectInAreaSpawner Spawner_CopAI;
    public ChairsSet Chairs;
    public IntReference ChairsCount;
    public GameMode GameMode;

    void Start()
    {
        // With a count of 10 and 3 convict players, 7 AI convicts are spawned here; a negative
        // difference spawns none.
        var missingConvicts = ConvictAI_Count_Hunt - GameMode.NumberOfConvicts ;
        for (int i = 0; i < missingConvicts; i++)
        {
            Spawner_ConvictAI.Spawn();
        }
        for (int i = 0; i < GameMode.NumberOfConvicts; i++)
        {
            var convictObject = Spawner_ConvictAI.Spawn();
            convictObject.GetComponentInChildren<HumanOrAIControllable>().SwitchToHuman(GameMode.Convicts[i]);
        }
        for (int i = 0; i < GameMode.NumberOfCops; i++)
        {
            // Vyrobím AI..
            var copObject = Spawner_CopAI.Spawn();
            //..a nahodim mu playera..
            copObject.GetComponentInChildren<HumanOrAIControllable>().SwitchToHuman(GameMode.Cops[i]);
        }

        // With 12 chairs and a count of 8 there are 4 deletions; each chair leaves the set before
        // it is destroyed, so it cannot be drawn again.
        var chairsToDelete = Chairs.Items.Count - ChairsCount;
        if (Chairs.Items.Count >= ChairsCount)
        {
            for (int i = 0; i < chairsToDelete; i++)
            {
                Chair _chair = Chairs.GetRandomChair();
                Chairs.Remove(_chair);
                Destroy(_chair.gameObject);
            }
        }
        else
        {
            Debug.LogWarning("NOT ENOUGH  CHAIRS!");
        }
    }
}
