/*
 * Fills a company statistics panel each time it is enabled. It counts owned trucks and trailers
 * from fixed name lists through Prefs.GetTruckBought. It then writes the player name, owned/total
 * counts, jobs, money earned and spent, distance, XP and level into Text children found by path.
 * Nothing is cached, so the values are read again on every activation.
 */
using UnityEngine;
using UnityEngine.UI;

public class CompanyStats : MonoBehaviour
{
    private void OnEnable()
    {
        int trucksOwned = 0;
        int trailersOwned = 0;
        string[] trucks = new string[] { "Renault", "Daf", "Iveco", "Volvo", "Ford", "Mercedes", "Scania" };
        string[] trailers = new string[] { "CurtainSide", "Container", "FoodTank", "CementTank", "Refrigerated", "Woods", "FlatBed", "CarTransporter", "OpenTop", "Gooseneck", "Tipper", "Overweight" };
        foreach (string truck in trucks)
        {
            if (Prefs.GetTruckBought(truck))
            {
                trucksOwned += 1;
            }
        }

        foreach (string trailer in trailers)
        {
            if (Prefs.GetTruckBought(trailer))
            {
                trailersOwned += 1;
            }
        }

        transform.Find("Content/Name").GetComponent<Text>().text = Prefs.Player;
        // The denominator is the list length, so with 3 of the 7 truck names bought the label
        // reads 3/7.
        transform.Find("Content/Vals/TrucksVal").GetComponent<Text>().text = trucksOwned.ToString() + "/" + trucks.Length.ToString();
        transform.Find("Content/Vals/TrailersVal").GetComponent<Text>().text = trailersOwned.ToString() + "/" + trailers.Length.ToString();
        transform.Find("Content/Vals/JobsVal").GetComponent<Text>().text = Prefs.CompetedJobs.ToString();
        transform.Find("Content/Vals/MoneyEarnedVal").GetComponent<Text>().text = TsTools.MoneyStr(Prefs.MoneyEarnt);
        transform.Find("Content/Vals/MoneySpentVal").GetComponent<Text>().text = TsTools.MoneyStr(Prefs.MoneySpent);
        transform.Find("Content/Vals/DistanceDrivenVal").GetComponent<Text>().text = TsTools.NumberStr(Prefs.DistanceDriven) + " KM";

        transform.Find("Content/Xp").GetComponent<Text>().text = Prefs.Xp + " / " + Prefs.XpToLevelUp + " XP";
        transform.Find("Content/Lvl").GetComponent<Text>().text = "Lvl " + Prefs.Level;


    }
}
