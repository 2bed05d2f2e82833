using UnityEngine;
using UnityEngine.UI;

public class CompanyStats : MonoBehaviour
{
    /// <summary>
    /// Recomputed every time the panel is shown, so the figures are current when it opens.
    /// </summary>
    private void OnEnable()
    {
        int tb = 0;
        int tbb = 0;
        // Fixed lists of truck and trailer keys give the "owned/total" figures. Trailers are
        // checked with the same GetTruckBought call.
        string[] trks = new string[] { "Renault", "Daf", "Iveco", "Volvo", "Ford", "Mercedes", "Scania" };
        string[] trlrs = new string[] { "CurtainSide", "Container", "FoodTank", "CementTank", "Refrigerated", "Woods", "FlatBed", "CarTransporter", "OpenTop", "Gooseneck", "Tipper", "Overweight" };
        foreach (string trck in trks)
        {
            if (Prefs.GetTruckBought(trck))
            {
                tb += 1;
            }
        }

        foreach (string trlr in trlrs)
        {
            if (Prefs.GetTruckBought(trlr))
            {
                tbb += 1;
            }
        }

        transform.Find("Content/Name").GetComponent<Text>().text = Prefs.Player;
        transform.Find("Content/Vals/TrucksVal").GetComponent<Text>().text = tb.ToString() + "/" + trks.Length.ToString();
        transform.Find("Content/Vals/TrailersVal").GetComponent<Text>().text = tbb.ToString() + "/" + trlrs.Length.ToString();
        transform.Find("Content/Vals/JobsVal").GetComponent<Text>().text = Prefs.CompetedJobs.ToString();
        transform.Find("Content/Vals/MoneyEarnedVal").GetComponent<Text>().text = TsTools.MoneyStr(Prefs.MoneyEarnt);
        transform.Find("Content/Vals/MoneySpentVal").GetComponent<Text>().text = TsTools.MoneyStr(Prefs.MoneySpent);
        transform.Find("Content/Vals/DistanceDrivenVal").GetComponent<Text>().text = TsTools.NumberStr(Prefs.DistanceDriven) + " KM";

        transform.Find("Content/Xp").GetComponent<Text>().text = Prefs.Xp + " / " + Prefs.XpToLevelUp + " XP";
        transform.Find("Content/Lvl").GetComponent<Text>().text = "Lvl " + Prefs.Level;


    }
}
