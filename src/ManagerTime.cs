/*
 * Switches the scene's time-of-day set. Every prefab and both lights are turned off first, then
 * values 1 to 4 turn on the morning, day, evening or night prefab with its light. The first three
 * use the day light and 4 uses the night light. Any other value leaves everything off.
 */
using UnityEngine;

public class ManagerTime : MonoBehaviour
{

    public GameObject MorningPrefab;
    public GameObject DayPrefab;
    public GameObject DayLight;
    public GameObject EveningPrefab;
    public GameObject NightPrefab;
    public GameObject NightLight;

    public void SetTimeDay(int timeDay)
    {
        MorningPrefab.SetActive(false);
        NightPrefab.SetActive(false);
        DayPrefab.SetActive(false);
        EveningPrefab.SetActive(false);
        NightLight.SetActive(false);
        DayLight.SetActive(false);

        switch (timeDay)
        {
            case 1: MorningPrefab.SetActive(true);
                DayLight.SetActive(true);
                break;
            case 2: DayPrefab.SetActive(true);
                DayLight.SetActive(true);
                break;
            case 3: EveningPrefab.SetActive(true);
                DayLight.SetActive(true);
                break;
            case 4: NightPrefab.SetActive(true);
                NightLight.SetActive(true);
                break;
        }
    }
}
