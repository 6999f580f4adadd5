/*
 * Spawns the terminal match's convicts: ConvictAI_Count_Starting plain AI convicts, then one
 * convict per human player that is switched to that player's control.
 */
using UnityEngine;
using RoboRyanTron.Unite2017.Variables;
using System.Collections;

public class PrisonInitializer_Terminal : MonoBehaviour {

    public ObjectInAreaSpawner Spawner_ConvictAI;
    public IntReference ConvictAI_Count_Starting;
    public GameMode GameMode;

    void Spawn()
    {
        for (int i = 0; i < ConvictAI_Count_Starting; i++)
        {
            // Vyrobím AI..
            Spawner_ConvictAI.Spawn();
        }
        for (int i = 0; i < GameMode.NumberOfConvicts; i++)
        {
            // Vyrobím AI..
            var convictObject = Spawner_ConvictAI.Spawn();
            convictObject.GetComponentInChildren<HumanOrAIControllable>().SwitchToHuman(GameMode.Convicts[i]);
        }
    }

    void Start()
    {
       StartCoroutine("Spawn");
        
    }
    /// <summary>
    /// Waits a quarter of a second, then runs the same spawn routine.
    /// </summary>
    private IEnumerator Wait()
    {
        yield return new WaitForSeconds(0.25f);
        Spawn();

    }
}
