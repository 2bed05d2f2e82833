// The map the scenes and the Navigation prefab share: city places and the roads joining them.
using System.Collections.Generic;
using UnityEngine;

public static class World
{
    public static readonly Dictionary<string, Vector3> Cities = new Dictionary<string, Vector3>
    {
        { "Berlin", new Vector3(0, 0, 0) },
        { "Paris", new Vector3(-1000, 0, 0) },
        { "Madrid", new Vector3(-1000, 0, -1000) },
        { "Rome", new Vector3(0, 0, -1000) },
    };

    // Road distances in km, as the job lists show them.
    public static int Km(string a, string b)
    {
        string key = string.CompareOrdinal(a, b) < 0 ? a + b : b + a;
        switch (key)
        {
            case "BerlinParis": return 1050;
            case "BerlinMadrid": return 2300;
            case "BerlinRome": return 1500;
            case "MadridParis": return 1270;
            case "ParisRome": return 1420;
            default: return 1950; // MadridRome
        }
    }

    // Where a city's streets meet the highway: 150 units from its centre toward the middle of the map.
    public static Vector3 Hub(string city)
    {
        Vector3 c = Cities[city];
        Vector3 toMiddle = (new Vector3(-500, 0, -500) - c).normalized;
        return c + toMiddle * 150;
    }
}
