using UnityEngine;

public class MenuChange : MonoBehaviour
{
    static readonly string[] tabs = { "Settings", "Controls", "Garage", "Navigation" };

    /// <summary>
    /// Shows the settings panel tab named menu and hides the others. The garage list is built
    /// only while its tab is shown, so opening it builds the list.
    /// </summary>
    public void OnMenuChanged(string menu)
    {
        foreach (string tab in tabs)
            transform.parent.Find(tab).gameObject.SetActive(tab == menu);

        if (menu == "Garage")
            transform.parent.Find("Garage/Garage").GetComponent<TruckList>().SetList();
    }
}
